/*
 * Defines a configuration record, Ellevex, and a small wrapper type for an Apple Store id. Most
 * members are plain properties over backing fields hidden from the debugger, and several carry
 * German display labels for UI built from data annotations. Three string properties are computed
 * on each read from the ZipId and RegionId lists. Those lists are excluded from XML, so their
 * contents reach XML only through the flat strings. The center coordinates are written as a pair
 * through XmlSerializer's ShouldSerialize convention.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Linq;

namespace ElleVex.Content
{
	/// <summary>
	/// Wraps the Apple Store id string in its own type so it carries its own display label. Ellevex
	/// holds one instance through its AppleStoreId property, which stays null until assigned.
	/// </summary>
	public class AppleStoreId
	{
		/// <summary>
		/// Hides the backing field in debugger windows so that only the Id property shows.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string id;
		[Display(Name="Apple Store ID")]
		public string Id
		{
			get => id;
			set => id = value;
		}
	}
	/// <summary>
	/// All fields start at their language defaults (0, false or null). A fresh instance therefore
	/// has every Show flag off, no lists and no center coordinates.
	/// </summary>
	public class Ellevex
	{
		/// <summary>
		/// The same attribute on each backing field keeps debugger views to the public properties.
		/// queryStringZip, queryStringRegion and uid lack it, so they do appear.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string title;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string host;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string logo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string universalAnalytics;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AppleStoreId appleStoreId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GoogleStoreId googleStoreId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WeatherId weatherId;
		/// <summary>
		/// These lists start null rather than empty, so code reading Languages, Regions, Links or
		/// LinkGroups must allow for null until they are assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Language> languages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Region> regions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Link> links;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<LinkGroup> linkGroups;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int logoId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int jumbotronId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string primaryColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string headerColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int impressum;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int contact;
		/// <summary>
		/// The splash screen flags are independent booleans, and nothing here makes
		/// ShowSplashscreenOnce depend on ShowSplashscreen.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showSplashscreen;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showSplashscreenOnce;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showOffer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showLogin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showMyPOI;
		/// <summary>
		/// The ShowFreePOI sub-flags that follow are stored independently of ShowFreePOI. Only
		/// their display labels, such as "mit Telefonnummer" (with phone number), present them as
		/// options of it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIPhone;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIWebsite;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIFax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIMail;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIFromGoogle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showFreePOIToggle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int specialContent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int splashscreenImageId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenTeaser;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string emailAddress;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string customLinkFacebook;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string customLinkYoutube;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string customLinkTwitter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string customWelcomeMsg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenEllevexText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenEllevexIcon;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignIcon;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignUrl;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignIcon2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignColor2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignText2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string splashscreenForeignUrl2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string metaDescription;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string pageTitle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string metaKeywords;
		/// <summary>
		/// Both id lists carry XmlIgnore on their properties and are never read from or written to
		/// XML. They start null, including after XML deserialization, unless something assigns
		/// them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> zipId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> regionId;
		private string queryStringZip;
		private string queryStringRegion;
		private string uid;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string analyticsNative;
		/// <summary>
		/// Nullable so that an unset coordinate can be told apart from 0.0, which is a valid
		/// latitude and longitude.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Nullable<double> centerLatitude;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Nullable<double> centerLongitude;
		public int Id
		{
			get => id;
			set => id = value;
		}
		public string Title
		{
			get => title;
			set => title = value;
		}
		public string Host
		{
			get => host;
			set => host = value;
		}
		public string Logo
		{
			get => logo;
			set => logo = value;
		}
		public string UniversalAnalytics
		{
			get => universalAnalytics;
			set => universalAnalytics = value;
		}
		public AppleStoreId AppleStoreId
		{
			get => appleStoreId;
			set => appleStoreId = value;
		}
		public GoogleStoreId GoogleStoreId
		{
			get => googleStoreId;
			set => googleStoreId = value;
		}
		public WeatherId WeatherId
		{
			get => weatherId;
			set => weatherId = value;
		}
		public List<Language> Languages
		{
			get => languages;
			set => languages = value;
		}
		public List<Region> Regions
		{
			get => regions;
			set => regions = value;
		}
		public List<Link> Links
		{
			get => links;
			set => links = value;
		}
		public List<LinkGroup> LinkGroups
		{
			get => linkGroups;
			set => linkGroups = value;
		}
		public int LogoId
		{
			get => logoId;
			set => logoId = value;
		}
		public int JumbotronId
		{
			get => jumbotronId;
			set => jumbotronId = value;
		}
		public string PrimaryColor
		{
			get => primaryColor;
			set => primaryColor = value;
		}
		public string HeaderColor
		{
			get => headerColor;
			set => headerColor = value;
		}
		public int Impressum
		{
			get => impressum;
			set => impressum = value;
		}
		public int Contact
		{
			get => contact;
			set => contact = value;
		}
		public bool ShowSplashscreen
		{
			get => showSplashscreen;
			set => showSplashscreen = value;
		}
		public bool ShowSplashscreenOnce
		{
			get => showSplashscreenOnce;
			set => showSplashscreenOnce = value;
		}
		public bool ShowOffer
		{
			get => showOffer;
			set => showOffer = value;
		}
		/// <summary>
		/// The Display names supply German labels for annotation-driven UI; this one asks whether
		/// login appears in the main menu.
		/// </summary>
		[Display(Name="Login im Hauptmenü?")]
		public bool ShowLogin
		{
			get => showLogin;
			set => showLogin = value;
		}
		[Display(Name="Ich bin der Geschäftsführer anzeigen?")]
		public bool ShowMyPOI
		{
			get => showMyPOI;
			set => showMyPOI = value;
		}
		[Display(Name="Freeeinträge anzeigen?")]
		public bool ShowFreePOI
		{
			get => showFreePOI;
			set => showFreePOI = value;
		}
		[Display(Name="mit Telefonnummer")]
		public bool ShowFreePOIPhone
		{
			get => showFreePOIPhone;
			set => showFreePOIPhone = value;
		}
		[Display(Name="mit Webseite")]
		public bool ShowFreePOIWebsite
		{
			get => showFreePOIWebsite;
			set => showFreePOIWebsite = value;
		}
		[Display(Name="mit Fax")]
		public bool ShowFreePOIFax
		{
			get => showFreePOIFax;
			set => showFreePOIFax = value;
		}
		[Display(Name="mit Mail")]
		public bool ShowFreePOIMail
		{
			get => showFreePOIMail;
			set => showFreePOIMail = value;
		}
		[Display(Name="Eintragsdaten von Google beziehen")]
		public bool ShowFreePOIFromGoogle
		{
			get => showFreePOIFromGoogle;
			set => showFreePOIFromGoogle = value;
		}
		[Display(Name="Mehr Button anzeigen?")]
		public bool ShowFreePOIToggle
		{
			get => showFreePOIToggle;
			set => showFreePOIToggle = value;
		}
		public int SpecialContent
		{
			get => specialContent;
			set => specialContent = value;
		}
		public int SplashscreenImageId
		{
			get => splashscreenImageId;
			set => splashscreenImageId = value;
		}
		public string SplashscreenTeaser
		{
			get => splashscreenTeaser;
			set => splashscreenTeaser = value;
		}
		public string EmailAddress
		{
			get => emailAddress;
			set => emailAddress = value;
		}
		public string CustomLinkFacebook
		{
			get => customLinkFacebook;
			set => customLinkFacebook = value;
		}
		public string CustomLinkYoutube
		{
			get => customLinkYoutube;
			set => customLinkYoutube = value;
		}
		public string CustomLinkTwitter
		{
			get => customLinkTwitter;
			set => customLinkTwitter = value;
		}
		public string CustomWelcomeMsg
		{
			get => customWelcomeMsg;
			set => customWelcomeMsg = value;
		}
		public string SplashscreenVersion
		{
			get => splashscreenVersion;
			set => splashscreenVersion = value;
		}
		public string SplashscreenEllevexText
		{
			get => splashscreenEllevexText;
			set => splashscreenEllevexText = value;
		}
		public string SplashscreenEllevexIcon
		{
			get => splashscreenEllevexIcon;
			set => splashscreenEllevexIcon = value;
		}
		public string SplashscreenForeignIcon
		{
			get => splashscreenForeignIcon;
			set => splashscreenForeignIcon = value;
		}
		public string SplashscreenForeignColor
		{
			get => splashscreenForeignColor;
			set => splashscreenForeignColor = value;
		}
		public string SplashscreenForeignText
		{
			get => splashscreenForeignText;
			set => splashscreenForeignText = value;
		}
		public string SplashscreenForeignUrl
		{
			get => splashscreenForeignUrl;
			set => splashscreenForeignUrl = value;
		}
		public string SplashscreenForeignIcon2
		{
			get => splashscreenForeignIcon2;
			set => splashscreenForeignIcon2 = value;
		}
		public string SplashscreenForeignColor2
		{
			get => splashscreenForeignColor2;
			set => splashscreenForeignColor2 = value;
		}
		public string SplashscreenForeignText2
		{
			get => splashscreenForeignText2;
			set => splashscreenForeignText2 = value;
		}
		public string SplashscreenForeignUrl2
		{
			get => splashscreenForeignUrl2;
			set => splashscreenForeignUrl2 = value;
		}
		[Display(Name="Meta-Beschreibung")]
		public string MetaDescription
		{
			get => metaDescription;
			set => metaDescription = value;
		}
		[Display(Name="Seiten Titel")]
		public string PageTitle
		{
			get => pageTitle;
			set => pageTitle = value;
		}
		[Display(Name="Meta-Keywords")]
		public string MetaKeywords
		{
			get => metaKeywords;
			set => metaKeywords = value;
		}
		/// <summary>
		/// XmlIgnore keeps this list out of XML in both directions, so QueryStringZip and Uid carry
		/// its contents instead.
		/// </summary>
		[XmlIgnore]
		public List<int> ZipId
		{
			get => zipId;
			set => zipId = value;
		}
		[XmlIgnore]
		public List<int> RegionId
		{
			get => regionId;
			set => regionId = value;
		}
		public string QueryStringZip
		{
			get
			{
				// Builds one "zip=N&" pair per id and trims the trailing '&', so ZipId [3, 7]
				// gives "zip=3&zip=7" and an empty list gives "". ZipId must be non-null, because
				// Enumerable.Select throws ArgumentNullException on a null source. The string is
				// rebuilt on every read.
				return string.Concat(System.Linq.Enumerable.Select<int, string>(ZipId, i => string.Format("zip={0}&", i))).TrimEnd(new char[]{'&'});
			}
			// The public setter makes this a read/write property, which XmlSerializer needs before
			// it will write the computed string to XML.
			set
			{
				queryStringZip = value;
			}
		}
		public string QueryStringRegion
		{
			get
			{
				// Same scheme with "region=": RegionId [1, 2] gives "region=1&region=2". RegionId
				// must be non-null.
				return string.Concat(System.Linq.Enumerable.Select<int, string>(RegionId, i => string.Format("region={0}&", i))).TrimEnd(new char[]{'&'});
			}
			set
			{
				queryStringRegion = value;
			}
		}
		public string Uid
		{
			get
			{
				// For each region id, appends every zip id prefixed with '.', then joins the
				// regions with ','. RegionId [1, 2] and ZipId [5, 9] give "1.5.9,2.5.9", and an
				// empty ZipId gives "1,2". An empty RegionId gives "" without touching ZipId.
				// RegionId must be non-null, and ZipId must be too whenever RegionId has entries,
				// because the zip suffix is rebuilt for each region.
				return string.Concat(System.Linq.Enumerable.Select<int, string>(RegionId, i => string.Format("{0}{1},", i, string.Concat(System.Linq.Enumerable.Select<int, string>(ZipId, j => string.Format(".{0}", j)))))).TrimEnd(new char[]{','});
			}
			set
			{
				uid = value;
			}
		}
		[Display(Name="Analytics Code für native Apps")]
		public string AnalyticsNative
		{
			get => analyticsNative;
			set => analyticsNative = value;
		}
		public System.Nullable<double> CenterLatitude
		{
			get => centerLatitude;
			set => centerLatitude = value;
		}
		public System.Nullable<double> CenterLongitude
		{
			get => centerLongitude;
			set => centerLongitude = value;
		}
		/// <summary>
		/// XmlSerializer calls ShouldSerialize&lt;Name&gt; to decide whether to write a property.
		/// Both methods test the same pair, so the coordinates are written together or not at all;
		/// a latitude set without a longitude is left out.
		/// </summary>
		public bool ShouldSerializeCenterLatitude()
		{
			return CenterLatitude.HasValue && CenterLongitude.HasValue;
		}
		/// <summary>
		/// Must stay identical to ShouldSerializeCenterLatitude so that the two coordinates keep
		/// appearing together.
		/// </summary>
		public bool ShouldSerializeCenterLongitude()
		{
			return CenterLatitude.HasValue && CenterLongitude.HasValue;
		}
	}
}
