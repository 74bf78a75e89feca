/*
 * Keeps the client's server configuration and session, and builds the URLs the app opens.
 * InvokeLoadAppData queues LoadAppDataAsync on the main thread. That method sends the session,
 * tokens and locale to the app-data endpoint and passes the reply to ParseConfig, which updates
 * the fields and publishes "appDataChanged". The reply is then cached with its Facebook token
 * removed, and "appDataLoaded" is published. Facebook and push token changes arrive through
 * MessagingCenter and trigger a reload. At startup, LoadCachedAppData can restore the last saved
 * reply.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Xamarin.Forms;
using XLabs.Platform.Device;
using ElleVex.Common.Models;
using System.Globalization;

namespace ElleVex.Common.Services
{
	public class ElleVexService
	{
		private Uri _baseUri;
		private Uri _appDataUri;
		private string _sessionId;
		/// <summary>
		/// Set from the server's photo URL pattern, with "/" appended.
		/// </summary>
		private string _photoDownloadURLPattern;
		/// <summary>
		/// Token returned by the server. LoadAppDataAsync prefers it over the client token.
		/// </summary>
		private string _serverFacebookToken;
		/// <summary>
		/// Fixed at construction from screen density. ParseIconURLString uses it.
		/// </summary>
		private string _iconSizeSpecifier;
		private IList<IList<AppMenuItem>> _menus;

		public bool IsLoggedIn {
			get;
			private set;
		}

		public string LoginName {
			get;
			private set;
		}

		public string ClientFacebookToken {
			get {
				return DependencyService.Get<IFacebookService> ().AccessToken;
			}
		}

		public string GcmToken {
			get {
				return DependencyService.Get<PushNotificationService> ().CurrentToken;
			}
		}

		public string SessionID {
			get {
				return _sessionId;
			}

			set {
				this._sessionId = value;
			}
		}

		public string AppleIdToken {
			get;
			set;
		}

		/// <summary>
		/// Get or set the relative url that returns search results
		/// </summary>
		/// <value>The url root.</value>
		public Uri SearchUri {
			get;
			set;
		}

		public Uri NotificationsUri {
			get;
			protected set;
		}

		/// <summary>
		/// Gets or sets the logo URI from the app-data feed. Could be relative or absolute.
		/// </summary>
		/// <value>The logo URI.</value>
		public Uri LogoUri {
			get;
			set;
		}

		public string Title {
			get;
			set;
		}

		public IList<IList<AppMenuItem>> Menus {
			get {
				return _menus;
			}
			// Publishes "menusChanged" only when a different list reference is assigned. Assigning
			// the same list again stays silent.
			set {
				if (value != _menus) {
					_menus = value;
					MessagingCenter.Send<ElleVexService, IList<IList<AppMenuItem>>> (this, "menusChanged", _menus);
				}
			}
		}

		public CultureInfo Locale {
			get;
			set;
		}

		/// <summary>
		/// Sent as "locale" on every app-data request.
		/// </summary>
		private String currentLocale = "nl_NL";
		public ElleVexService ()
		{
			// The base comes from an environment variable when set, and otherwise from a fixed
			// default. ParseConfig may replace it later.
			_baseUri = new Uri(Environment.GetEnvironmentVariable("ELLEVEX_BASE_URL") ?? "https://m.cityportal.example");
			_appDataUri = new Uri (_baseUri, "/app-data");
			_iconSizeSpecifier = calculateSizeSpecifier ();

			// A null Facebook token means the user logged out. The server token is cleared and the
			// reload sends logout=1.
			MessagingCenter.Subscribe<IFacebookService, string> (this, "tokenChanged", (service, token) => {
				bool logoutForLoad = false;
				if (token == null) {
					_serverFacebookToken = null;
					logoutForLoad = true;
				}
			
				this.InvokeLoadAppData (logoutForLoad);
			});

			// A new push token only has to be registered with the server, so the reply is not
			// parsed.
			MessagingCenter.Subscribe<PushNotificationService, string> (this, "gcmtokenChanged", (service, token) => {
				this.InvokeLoadAppData (logout: false, parseData: false);
			});
		}

		public void setLocale(String locale)
		{
			// Setting the same locale again does nothing, so no reload is triggered.
			if(currentLocale == locale)
			{
				return;
			}
			currentLocale = locale;
			Application.Current.Properties["locale"] = locale;
			this.InvokeLoadAppData(logout: false, parseData: true);
		}

		public void LoadCachedAppData ()
		{
			// Restores the last cached reply. A corrupt cache is ignored, and the defaults stay in
			// place.
			if (Application.Current.Properties.ContainsKey ("config")) {
				try {
					this.ParseConfig (Application.Current.Properties ["config"] as string);
				} catch(Exception) {
				}
			}
		}

		/// <summary>
		/// Whether the url originates from the server or not
		/// </summary>
		/// <returns><c>true</c>, if server url was ised, <c>false</c> otherwise.</returns>
		/// <param name="url">URL.</param>
		public bool IsInternalUrl (string url)
		{
			// This is a plain prefix test on the current base URI, so its result can change after
			// ParseConfig replaces the base.
			return url.StartsWith (_baseUri.AbsoluteUri);
		}

		public Uri CreateContentUriFromUrl (string url)
		{
			// A path starting with "/" is resolved against the base. An absolute URL under the
			// base is kept. Anything else gives null.
			if (url.StartsWith ("/")) {
				return new Uri (_baseUri, url);
			} else if (url.StartsWith (_baseUri.AbsoluteUri)) {
				return new Uri (url, UriKind.Absolute);
			}

			return null;
		}

		public Uri CreateSearchUriForQuery(string query)
		{
			// SearchUri must have been set by ParseConfig first. UriBuilder.Query includes its
			// leading "?", and Substring(1) drops it so that setting Query again does not double
			// it. Example: the query "?type=all" with the search "a b" becomes "type=all&q=a+b".
			UriBuilder builder = new UriBuilder (SearchUri);
			string queryAddition = string.Format("q={0}", WebUtility.UrlEncode(query));

			if (builder.Query != null && builder.Query.Length > 1) {
				builder.Query = builder.Query.Substring (1) + "&" + queryAddition;
			} else {
				builder.Query = queryAddition;
			}

			return builder.Uri;
		}

		public Uri CreateContentUriWithNotificationId (string notificationId)
		{
			// Needs NotificationsUri from ParseConfig. An existing query is kept the same way as
			// in CreateSearchUriForQuery.
			UriBuilder builder = new UriBuilder (NotificationsUri);
			string queryAddition = string.Format ("notification_id={0}", WebUtility.UrlEncode (notificationId));

			if (!String.IsNullOrEmpty (builder.Query)) {
				builder.Query = builder.Query.Substring (1) + "&" + queryAddition;
			} else {
				builder.Query = queryAddition;
			}

			return builder.Uri;
		}

		public void InvokeLoadAppData (bool logout, Action onLoaded = null, bool parseData = true)
		{
			// onLoaded is posted only after the load has finished. That includes a failed load,
			// because LoadAppDataAsync swallows its errors.
			Device.BeginInvokeOnMainThread (async () => {
				await LoadAppDataAsync (logout, parseData);
				if (onLoaded != null) {
					Device.BeginInvokeOnMainThread (onLoaded);
				}
			});
		}

		public string CreateImageDownloadURL(string fileURL) {
			// Strips the base prefix so only the path is passed, encoded, as the url parameter.
			fileURL = fileURL.Replace(_baseUri.AbsoluteUri, "");
			var encodedSessionID = WebUtility.UrlEncode(_sessionId);

			return _baseUri.ToString() + "app-startup?session_id=" + encodedSessionID + "&url=" + WebUtility.UrlEncode(fileURL);
		}

		public string GetPhotoDownloadURLPattern() {
			return _photoDownloadURLPattern;
		}

		private async Task LoadAppDataAsync (bool logout, bool parseData = true)
		{
			// Only non-blank values are sent for the session and tokens. The locale and
			// apple_id_token are always added.
			var dictionary = new Dictionary<string, string> ();
			if (!String.IsNullOrWhiteSpace (_sessionId)) {
				dictionary.Add ("session_id", _sessionId);
			}

			// The server's token wins. The token held by the device's Facebook service is the
			// fallback.
			string token = _serverFacebookToken ?? ClientFacebookToken;
			if (!String.IsNullOrWhiteSpace (token)) {
				dictionary.Add ("facebook_token", token);
			}

			if (logout) {
				dictionary.Add ("logout", "1");
			}
			dictionary.Add ("locale", currentLocale);

			string gcmToken = GcmToken;
			if (!String.IsNullOrEmpty(gcmToken)) {
				dictionary.Add ("gcm_registration", gcmToken);
			}

			dictionary.Add ("apple_id_token", AppleIdToken);
			
			var requestUriBuilder = new System.Text.StringBuilder (_appDataUri.AbsoluteUri);

			// i marks the first pair, so that pair gets "?" and every later one gets "&". Keys and
			// values are URL-encoded.
			int i = 0;
			foreach (var pair in dictionary) {
				if (i == 0) {
					requestUriBuilder.Append ("?");
				} else {
					requestUriBuilder.Append ("&");
				}
					
				requestUriBuilder.AppendFormat ("{0}={1}", WebUtility.UrlEncode (pair.Key), WebUtility.UrlEncode (pair.Value));
				i++;
			}

			var requestUri = new Uri (requestUriBuilder.ToString ());
			var request = WebRequest.CreateHttp (requestUri);
			try {
				// The Begin/End pair is wrapped into an awaitable Task. The using blocks dispose
				// the response and its stream.
				using (var response = (HttpWebResponse)await Task.Factory.FromAsync<WebResponse> (request.BeginGetResponse, request.EndGetResponse, null)) {
					using (var stream = response.GetResponseStream ()) {
						string serializedString = await new StreamReader (stream).ReadToEndAsync ();
						// When parseData is false, the body is read and discarded. The request
						// served only to register tokens or the locale.
						if (parseData) {
							var deserializedAppData = JsonConvert.DeserializeObject<AppData> (serializedString);
							// ParseConfig must run before the save, because the save nulls
							// FacebookToken on this same object. Reversing the order would lose
							// the server token.
							this.ParseConfig (deserializedAppData);

							this.SaveSecuredAppDataAsync (deserializedAppData);

							Device.BeginInvokeOnMainThread (() => {
								MessagingCenter.Send<ElleVexService> (this, "appDataLoaded");
							});
						}
					}
				}
			} catch (Exception) {
			}
		}

		private void SaveSecuredAppDataAsync (AppData deserializedAppData)
		{
			// Don't want to save the FB token in appdata or the cache !!!
			Device.BeginInvokeOnMainThread (async () => {
				deserializedAppData.FacebookToken = null;
				string serializedAppData = JsonConvert.SerializeObject (deserializedAppData);
				if (serializedAppData != null) {
					Application.Current.Properties ["config"] = serializedAppData;
				} else if (Application.Current.Properties.ContainsKey ("config")) {
					Application.Current.Properties.Remove ("config");
				}
				await Application.Current.SavePropertiesAsync ();
			});
		}

		private void ParseConfig (AppData deserializedAppData)
		{
			// The base, session, photo pattern, Facebook token and locale are changed only when
			// the reply has a non-blank value. The fields further down are always overwritten and
			// can become null. The base is set first so that relative URLs below resolve against
			// the new base.
			if (!string.IsNullOrEmpty (deserializedAppData.BaseUrl)) {
				_baseUri = new Uri (deserializedAppData.BaseUrl);
			}

			if (!string.IsNullOrWhiteSpace (deserializedAppData.SessionId)) {
				_sessionId = deserializedAppData.SessionId;
			}

			if (!string.IsNullOrWhiteSpace (deserializedAppData.PhotoDownloadURLPattern)) {
				_photoDownloadURLPattern = deserializedAppData.PhotoDownloadURLPattern + "/";
			}

			if (!string.IsNullOrWhiteSpace(deserializedAppData.FacebookToken)) {
				_serverFacebookToken = deserializedAppData.FacebookToken;
			}

			if (!string.IsNullOrWhiteSpace(deserializedAppData.Locale)) {
				try {
					// The server's "nl_NL" form becomes "nl-NL". An unknown culture leaves Locale
					// as it was.
					Locale = new CultureInfo (deserializedAppData.Locale.Replace ('_', '-'));
				} catch(CultureNotFoundException) {
				}
			}

			Title = deserializedAppData.Title;
			SearchUri = ParseURLString (deserializedAppData.SearchUrl);
			LogoUri = ParseURLString (deserializedAppData.LogoUrl);

			NotificationsUri = ParseURLString (deserializedAppData.NotificationsUrl);

			Menus = deserializedAppData.Menus;

			IsLoggedIn = deserializedAppData.IsLoggedIn;
			LoginName = deserializedAppData.LoginName;

			// Subscribers receive the whole reply, including the Facebook token, because it has
			// not yet been removed here.
			MessagingCenter.Send<ElleVexService, AppData> (this, "appDataChanged", deserializedAppData);
		}

		private void ParseConfig (string config)
		{
			// Used for the cached copy. A deserialize or URI error propagates to
			// LoadCachedAppData.
			AppData deserializedAppData = JsonConvert.DeserializeObject<AppData> (config);
			this.ParseConfig (deserializedAppData);
		}

		public Uri ParseURLString(string url)
		{
			// A null or empty URL gives null. A path starting with "/" is made relative to the
			// base. Any other value must be an absolute URL.
			if (string.IsNullOrEmpty(url))
				return null;

			if (url.StartsWith("/")) {
				return new Uri (_baseUri, url);
			}

			return new Uri (url);
		}

		/// <summary>
		/// Parses the icon URL string, replacing placeholders in the string with appropriate ones
		/// </summary>
		/// <returns>The icon URI string.</returns>
		/// <param name="iconUrlFormat">Icon URL format.</param>
		public Uri ParseIconURLString(string iconUrlFormat)
		{
			if (string.IsNullOrEmpty (iconUrlFormat)) {
				return null;
			}

			try {
				// For example, "/icons/star-%SIZE%.png" becomes "/icons/star-2x.png" on a 320 dpi
				// screen. Any parse error gives null.
				string parsedUri = iconUrlFormat.Replace ("%SIZE%", _iconSizeSpecifier);
				return ParseURLString (parsedUri);
			} catch (Exception) {

			}

			return null;
		}

		private string calculateSizeSpecifier ()
		{
			IDevice device = DependencyService.Get<IDeviceService> ().CurrentDevice;
			double xDpi = device.Display.Xdpi;
			double yDpi = device.Display.Ydpi;

			// Density is taken against 160 dpi, using the horizontal DPI only. Anything below 1
			// counts as 1, and the rest is rounded to a multiple of 0.5. For example, 480 dpi
			// gives 3.0, which returns "3x".
			double fScreenMultiplier = xDpi / 160.0;
			double exactScreenMultiplier = fScreenMultiplier >= 1 ? Math.Round (fScreenMultiplier * 2) / 2 : 1; // round to 1.0, 1.5, 2.0, multiple of 0.5 when > 2.0

			// The value 1.5 cannot be written as a whole number, so it gets its own "15x"
			// specifier. For example, 240 dpi gives 1.5, which returns "15x".
			if (Math.Abs (exactScreenMultiplier - 1.5) >= Double.Epsilon) {
				return string.Format ("{0}x", (long)exactScreenMultiplier);
			}

			return "15x";
		}
	}
}
