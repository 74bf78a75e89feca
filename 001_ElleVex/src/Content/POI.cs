/*
 * Describes one place as mostly plain get/set properties over private fields: identity, contact
 * details, descriptions, category, ratings, media and opening hours. The ShouldSerialize methods
 * let serializers that follow that naming convention leave out empty or unset values. Opening
 * hours are stored as raw text. When that text begins with "##", HoursWork renders it as an HTML
 * table that highlights today's German day name, and IsOpen parses the same text against the
 * server's local clock. StripPremium blanks the media and descriptive fields, and through the
 * ShouldSerialize checks most of them then drop out of serialized output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace ElleVex.Content
{
    /// <summary>
    /// Most getters return the stored field unchanged. HoursWork and IsOpen are different: they
    /// derive their results from the raw hours text on every read.
    /// </summary>
    public class POI : IPOI
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Hides the backing field from debugger variable windows, so only the property shows; the
        /// same attribute recurs on other fields below.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string friendlyUrl;
        public string FriendlyUrl
        {
            get { return this.friendlyUrl; }
            set { this.friendlyUrl = value; }
        }

        private int accountId;
        public int AccountId
        {
            get { return this.accountId; }
            set { this.accountId = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        int? claimId;
        public int? ClaimId
        {
            get { return this.claimId; }
            set { this.claimId = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string eventId;
        public string EventId
        {
            get { return this.eventId; }
            set { this.eventId = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string salesCode;
        public string SalesCode
        {
            get { return this.salesCode; }
            set { this.salesCode = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string tmpSourceValue;
        public string tmpSource
        {
            get { return this.tmpSourceValue; }
            set { this.tmpSourceValue = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        double distance;
        public double Distance
        {
            get { return this.distance; }
            set { this.distance = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string primaryColor;
        public string PrimaryColor
        {
            get { return this.primaryColor; }
            set { this.primaryColor = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string ratingImage;
        public string RatingImage
        {
            get { return this.ratingImage; }
            set { this.ratingImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string favoriteImage;
        public string FavoriteImage
        {
            get { return this.favoriteImage; }
            set { this.favoriteImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string openingStateImage;
        public string OpeningStateImage
        {
            get { return this.openingStateImage; }
            set { this.openingStateImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string listPhoneImage;
        public string ListPhoneImage
        {
            get { return this.listPhoneImage; }
            set { this.listPhoneImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string listMailImage;
        public string ListMailImage
        {
            get { return this.listMailImage; }
            set { this.listMailImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string listWebImage;
        public string ListWebImage
        {
            get { return this.listWebImage; }
            set { this.listWebImage = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string menuItemText;
        public string MenuItemText
        {
            get { return this.menuItemText; }
            set { this.menuItemText = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isDestructiveValue;
        public bool IsDestructiveValue
        {
            get { return this.isDestructiveValue; }
            set { this.isDestructiveValue = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isApproved;
        public bool IsApproved
        {
            get { return this.isApproved; }
            set { this.isApproved = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isPremium;
        public bool IsPremium
        {
            get { return this.isPremium; }
            set { this.isPremium = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isListPhone;
        public bool IsListPhone
        {
            get { return this.isListPhone; }
            set { this.isListPhone = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isListMail;
        public bool IsListMail
        {
            get { return this.isListMail; }
            set { this.isListMail = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isListWeb;
        public bool IsListWeb
        {
            get { return this.isListWeb; }
            set { this.isListWeb = value; }
        }

        /// <summary>
        /// Nothing here sets this flag when Distance is assigned, so callers must keep the two
        /// consistent themselves.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool isDistanceExist;
        public bool IsDistanceExist
        {
            get { return this.isDistanceExist; }
            set { this.isDistanceExist = value; }
        }
        /// <summary>
        /// Starts as null until assigned; StripPremium checks for null before clearing it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        List<SocialMedia> socialMedia;
        public List<SocialMedia> SocialMedia
        {
            get { return this.socialMedia; }
            set { this.socialMedia = value; }
        }

        private string title;
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string salutation;
        public string Salutation
        {
            get { return this.salutation; }
            set { this.salutation = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string firstName;
        public string FirstName
        {
            get { return this.firstName; }
            set { this.firstName = value; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string lastName;
        public string LastName
        {
            get { return this.lastName; }
            set { this.lastName = value; }
        }

        private Address address;
        public Address Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        private string phone;
        public string Phone
        {
            get { return this.phone; }
            set { this.phone = value; }
        }

        private string metaDescription;
        public string MetaDescription
        {
            get { return this.metaDescription; }
            set { this.metaDescription = value; }
        }
        private string metaKeywords;
        public string MetaKeywords
        {
            get { return this.metaKeywords; }
            set { this.metaKeywords = value; }
        }


        /// <summary>
        /// A serializer that honours the ShouldSerialize{Property} convention skips Phone when this
        /// returns false, so null and "" are both omitted rather than written out empty.
        /// </summary>
        public bool ShouldSerializePhone()
        {
            return !string.IsNullOrEmpty(this.Phone);
        }

        private string fax;
        public string Fax
        {
            get { return this.fax; }
            set { this.fax = value; }
        }

        /// <summary>
        /// StripPremium sets Fax to "", so after stripping this returns false and Fax is left out.
        /// </summary>
        public bool ShouldSerializeFax()
        {
            return !string.IsNullOrEmpty(this.Fax);
        }

        private string email;
        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        public bool ShouldSerializeEmail()
        {
            return !string.IsNullOrEmpty(this.Email);
        }

        private string url;
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        public bool ShouldSerializeUrl()
        {
            return !string.IsNullOrEmpty(this.Url);
        }

        private string longDescription;
        public string LongDescription
        {
            get { return this.longDescription; }
            set { this.longDescription = value; }
        }

        public bool ShouldSerializeLongDescription()
        {
            return !string.IsNullOrEmpty(LongDescription);
        }

        private string shortDescription;
        public string ShortDescription
        {
            get { return this.shortDescription; }
            set { this.shortDescription = value; }
        }

        /// <summary>
        /// Description has no ShouldSerialize companion, so it is written even when empty, for
        /// example after StripPremium.
        /// </summary>
        private string description;
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public bool ShouldSerializeShortDescription()
        {
            return !string.IsNullOrEmpty(this.ShortDescription);
        }

        /// <summary>
        /// Kept verbatim and never parsed here, unlike HoursWork.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        string hoursWorkOriginal;
        public string HoursWorkOriginal
        {
            get { return this.hoursWorkOriginal; }
            set { this.hoursWorkOriginal = value; }
        }
        /// <summary>
        /// Raw hours text. A leading "##" marks the structured form: entries separated by ';', and
        /// within an entry the fields separated by ','.
        /// </summary>
        string hoursWork;
        public string HoursWork
        {
            // Builds a fresh table on each read. For example,
            // "##Montag,08:00-18:00;Dienstag,geschlossen" read on a Monday gives two rows. The
            // first has class hours-today and cells "Montag" and "08:00-18:00", and "Montag" is
            // then wrapped in <b>. Text without the prefix is returned as stored.
            get
            {
                if (hoursWork != null && hoursWork.StartsWith("##"))
                {
                    string r = hoursWork.Remove(0, 2);
                    string[] parts = r.Split(';');

                    // German day names are used so they match the German entries. The day comes
                    // from the server's local date, not the viewer's.
                    var culture = new CultureInfo("de-DE");
                    string serverDay = culture.DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);

                    r = "";

                    // Reading HoursWork in the "##" case also resets the cached isOpen field to
                    // null.
                    isOpen = null;
                    foreach (string part in parts)
                    {
                        string e = "";
                        // Case-sensitive substring test, so any entry that contains the day name
                        // anywhere is highlighted.
                        if (part.Contains(serverDay)) e = " class='hours-today'";

                        // Encoding happens before the comma replacement. Markup in the data is
                        // escaped, but the inserted cell tags survive, and every comma in an entry
                        // becomes a cell break.
                        r += "<tr" + e + "><td>" + WebUtility.HtmlEncode(part).Replace(",", "</td><td>") + "</td></tr>";
                    }

                    r = "<table class='table table-striped'>" + r + "</table>";
                    // Bolds every occurrence of today's name in the whole table, not only in the
                    // highlighted row.
                    r = r.Replace(serverDay, "<b>" + serverDay + "</b>");

                    return r;
                }
                else
                    return hoursWork;
            }
            // Stores the raw text; formatting is applied only on read.
            set { this.hoursWork = value; }
        }

        /// <summary>
        /// Three-state result: true is open, false is closed, and null means the state could not be
        /// determined.
        /// </summary>
        private bool? isOpen;
        public bool? IsOpen
        {
            // Recomputes from hoursWork only when it starts with "##". Otherwise it returns
            // whatever was last stored, through the setter or an earlier computation.
            get
            {
                if (hoursWork != null)
                {
                    if (hoursWork.StartsWith("##"))
                    {
                        var r = hoursWork.Remove(0, 2);
                        var parts = r.Split(';');

                        var culture = new CultureInfo("de-DE");
                        string serverDay = culture.DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);
                        DateTime serverNow = DateTime.Now;

                        // Cleared first so a result from an earlier read cannot leak into this
                        // one.
                        this.isOpen = null;

                        foreach (string part in parts)
                        {
                            // Several entries can name today. They are processed in order, and
                            // each can change the result.
                            if (part.Contains(serverDay))
                            {
                                try
                                {
                                    // Takes the text after the first comma. An entry without a
                                    // comma throws here, and the catch turns that into a null
                                    // result. "24:00" is rewritten because it is not a valid time
                                    // of day for parsing.
                                    string timeRange = part.Split(',')[1].Replace("24:00", "00:00");

                                    // Matches every HH:MM-HH:MM range in the text, so split hours
                                    // such as "08:00-12:00 14:00-18:00" are each checked.
                                    // Single-digit hours do not match.
                                    Regex time = new Regex(@"(\d\d:\d\d)-(\d\d:\d\d)");

                                    MatchCollection mc = time.Matches(timeRange);
                                    if (mc.Count > 0)
                                    {
                                        // Starts at false only if still unset, so a true found in
                                        // an earlier entry for today survives later ranges.
                                        if (!this.isOpen.HasValue)
                                        {
                                            this.isOpen = false;
                                        }
                                        foreach (Match m in mc)
                                        {
                                            GroupCollection groups = m.Groups;


                                            // Both range ends are built on today's date from the
                                            // day's numbers plus the matched time. serverNow_X
                                            // holds the start and UTC_X holds the end.
                                            DateTime serverNow_X = Convert.ToDateTime(serverNow.Year + "-" + serverNow.Month + "-" + serverNow.Day + " " + groups[1].Value);
                                            DateTime UTC_X = Convert.ToDateTime(serverNow.Year + "-" + serverNow.Month + "-" + serverNow.Day + " " + groups[2].Value);

                                            // An end not after the start means the range runs past
                                            // midnight. Example: "18:00-24:00" becomes 18:00 today
                                            // to 00:00 tomorrow, so 23:30 counts as open.
                                            if (UTC_X.Ticks <= serverNow_X.Ticks)
                                                UTC_X = UTC_X.AddDays(1);

                                            // Strict comparisons: at exactly the opening time the
                                            // place counts as closed. With 08:00-18:00 at 12:00,
                                            // 08:00 < 12:00 < 18:00 gives true. Only today's
                                            // entries are checked, so at 01:00 a range that began
                                            // the evening before does not count.
                                            if (serverNow_X.Ticks < serverNow.Ticks && serverNow.Ticks < UTC_X.Ticks)
                                            {
                                                this.isOpen = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Sets false unconditionally, so a "geschlossen" entry for
                                        // today overrides a true from an earlier entry. Any other
                                        // non-time text leaves the result unchanged.
                                        if (timeRange.Trim().ToLower() == "geschlossen" || timeRange.Trim().ToLower() == "geschlossen geschlossen")
                                        {
                                            this.isOpen = false;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any parse failure returns null, though the field may keep a
                                    // partial false until the next read recomputes it.
                                    return null;
                                }
                            }
                        }
                    }
                }
                return isOpen;
            }
            set { this.isOpen = value; }
        }

        /// <summary>
        /// Calls the HoursWork getter, so this tests the rendered value. Any "##" text, even "##"
        /// alone, produces a non-empty table and is serialized.
        /// </summary>
        public bool ShouldSerializeHoursWork()
        {
            return !string.IsNullOrEmpty(HoursWork);
        }
        /// <summary>
        /// Checks the verbatim text, independent of HoursWork's rendering.
        /// </summary>
        public bool ShouldSerializeHoursWorkOriginal()
        {
            return !string.IsNullOrEmpty(HoursWorkOriginal);
        }

        private string panoUrl;
        public string PanoUrl
        {
            get { return this.panoUrl; }
            set { this.panoUrl = value; }
        }

        public bool ShouldSerializePanoUrl()
        {
            return !string.IsNullOrEmpty(PanoUrl);
        }

        private string videoUrl;
        public string VideoUrl
        {
            get { return this.videoUrl; }
            set { this.videoUrl = value; }
        }

        public bool ShouldSerializeVideoUrl()
        {
            return !string.IsNullOrEmpty(VideoUrl);
        }
        private int? test;
        public int? Test
        {
            get { return this.test; }
            set { this.test = value; }
        }
        /// <summary>
        /// Tests the field for a value, so 0 is serialized and only null is omitted.
        /// </summary>
        public bool ShouldSerializeTest()
        {
            return test.HasValue;
        }

        /// <summary>
        /// An int? kept separately from the Promo object below; nothing here links the two.
        /// </summary>
        private int? promotion;
        public int? Promotion
        {
            get { return this.promotion; }
            set { this.promotion = value; }
        }

        private List<Category> categorys;
        public List<Category> Categorys
        {
            get { return this.categorys; }
            set { this.categorys = value; }
        }

        private int? categoryId;
        public int? CategoryId
        {
            get { return this.categoryId; }
            set { this.categoryId = value; }
        }

        private int? categoryRootId;
        public int? CategoryRootId
        {
            get { return this.categoryRootId; }
            set { this.categoryRootId = value; }
        }

        private string categoryTitle;
        public string CategoryTitle
        {
            get { return this.categoryTitle; }
            set { this.categoryTitle = value; }
        }

        public bool ShouldSerializeCategoryTitle()
        {
            return !string.IsNullOrEmpty(CategoryTitle);
        }

        private int level;
        public int Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

        private int? fulltextsearchKeyword;
        public int? FulltextsearchKeyword
        {
            get { return this.fulltextsearchKeyword; }
            set { this.fulltextsearchKeyword = value; }
        }

        /// <summary>
        /// Omits the keyword only when it is null; 0 still serializes.
        /// </summary>
        public bool ShouldSerializeFulltextsearchKeyword()
        {
            return this.FulltextsearchKeyword.HasValue;
        }

        private Image thumbnail;
        public Image Thumbnail
        {
            get { return this.thumbnail; }
            set { this.thumbnail = value; }
        }

        private Gallery gallery;
        public Gallery Gallery
        {
            get { return this.gallery; }
            set { this.gallery = value; }
        }

        private List<Review> reviews;
        public List<Review> Reviews
        {
            get { return this.reviews; }
            set { this.reviews = value; }
        }

        private Promotion promo;
        public Promotion Promo
        {
            get { return this.promo; }
            set { this.promo = value; }
        }

        private Marker marker;
        public Marker Marker
        {
            get { return this.marker; }
            set { this.marker = value; }
        }

        /// <summary>
        /// Public fields without ShouldSerialize companions, so they are written even when
        /// StripPremium has set them to "".
        /// </summary>
        public string Brands;

        public string Services;


        /// <summary>
        /// The rating figures are stored values, not computed from Reviews here, so they can
        /// disagree with that list.
        /// </summary>
        double averageRating;
        public double AverageRating
        {
            get { return this.averageRating; }
            set { this.averageRating = value; }
        }

        int minRating;
        public int MinRating
        {
            get { return this.minRating; }
            set { this.minRating = value; }
        }

        int maxRating;
        public int MaxRating
        {
            get { return this.maxRating; }
            set { this.maxRating = value; }
        }

        int countRating;
        public int CountRating
        {
            get { return this.countRating; }
            set { this.countRating = value; }
        }

        private int location2;
        public int Location2
        {
            get { return this.location2; }
            set { this.location2 = value; }
        }

        private int location4;
        public int Location4
        {
            get { return this.location4; }
            set { this.location4 = value; }
        }

        private DateTime lastCheck;
        public DateTime LastCheck
        {
            get { return this.lastCheck; }
            set { this.lastCheck = value; }
        }

        private string lastCheckBy;
        public string LastCheckBy
        {
            get { return this.lastCheckBy; }
            set { this.lastCheckBy = value; }
        }

        /// <summary>
        /// Separate from PanoUrl, and StripPremium does not clear it.
        /// </summary>
        public String Panorama;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        List<POIDetail> poiDetails;
        public List<POIDetail> POIDetails
        {
            get { return this.poiDetails; }
            set { this.poiDetails = value; }
        }

        /// <summary>
        /// Both a null list and an empty list are omitted.
        /// </summary>
        public bool ShouldSerializePOIDetails()
        {
            return this.POIDetails != null && this.POIDetails.Count > 0;
        }


        /// <summary>
        /// Tiers are numerically ascending from Free (10) to Premium (70), with gaps between the
        /// values.
        /// </summary>
        public enum Levels
        {
            Free = 10,
            Basic = 30,
            Public = 40,
            Professional = 50,
            Premium = 70,
        }
        //strip the premium informations from the result data!
        public void StripPremium(bool usePlaceholderImage = false)
        {

            // Removes paid-tier content before returning data. Gallery and thumbnail go first, and
            // with usePlaceholderImage the thumbnail is replaced by Image.GetDefaultImage()
            // instead of being left null. Title, contact phone, email, address and ratings are
            // kept.
            this.Gallery = null;
            this.Thumbnail = null;
            if (usePlaceholderImage)
            {
                this.Thumbnail = Image.GetDefaultImage();
            }

            if (this.SocialMedia != null)
            {
                // Clears the existing list in place, so any other reference to the same list sees
                // it emptied too; a null list stays null.
                this.SocialMedia.Clear();
            }


            // Setting these to "" makes the ShouldSerialize checks omit Url, PanoUrl, VideoUrl,
            // Fax, the hours and the long and short descriptions. Services, Brands, Description
            // and MetaDescription are still written, but empty.
            this.Services = String.Empty;
            this.Brands = String.Empty;
            this.Url = String.Empty;
            this.PanoUrl = String.Empty;
            this.VideoUrl = String.Empty;
            // With "" stored, HoursWork returns "", and IsOpen returns whatever its field last
            // held because the "##" branch no longer runs.
            this.HoursWork = String.Empty;
            this.HoursWorkOriginal = String.Empty;
            this.Description = String.Empty;
            this.LongDescription = String.Empty;
            this.ShortDescription = String.Empty;
            this.MetaDescription = String.Empty;
            this.Fax = String.Empty;
        }



    }


    /// <summary>
    /// Small record with public fields, listed under POI.POIDetails and omitted there when the list
    /// is empty.
    /// </summary>
    public class POIDetail
    {
        public int Id;
        public string Title;
        public string IconName;
    }
}
