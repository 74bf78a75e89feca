/*
 * Matches the JSON returned by the app-data endpoint. JsonProperty maps each snake_case key to a
 * property. The object is filled by deserialization and read by ElleVexService.ParseConfig. A copy
 * is serialized back into the local cache.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ElleVex.Common.Models
{
	public class AppData
	{
		[JsonProperty ("base_url")]
		public string BaseUrl {get; set;}

		[JsonProperty ("search_url")]
		public string SearchUrl {get; set;}

		[JsonProperty ("notifications_url")]
		public string NotificationsUrl {get; set;}

		/// <summary>
		/// Get or sets the server's logo URL.
		/// </summary>
		[JsonProperty ("logo_url")]
		public string LogoUrl { get; set; }

		[JsonProperty ("session_id")]
		public string SessionId { get; set; }

		[JsonProperty ("facebook_token")]
		public string FacebookToken { get; set; }

		/// <summary>
		/// Groups of menu items: each inner list is one group, and the order follows the JSON
		/// arrays.
		/// </summary>
		[JsonProperty ("menus")]
		public IList<IList<AppMenuItem>> Menus {get; set;}

		[JsonProperty ("title")]
		public string Title {get; set;}

		[JsonProperty("locale")]
		public string Locale {get; set;}

		/// <summary>
		/// Stored with a trailing "/" added by ElleVexService when it is non-blank.
		/// </summary>
		[JsonProperty("photos_download_url_pattern")]
		public string PhotoDownloadURLPattern {get; set;}

		[JsonProperty("is_logged_in")]
		public bool IsLoggedIn {get; set;}

		[JsonProperty("login_name")]
		public string LoginName {get; set;}
	}
}
