/*
 * One drawer menu entry as sent in the app-data JSON; "type" is read by enum name through
 * StringEnumConverter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ElleVex.Common.Models
{
	public class AppMenuItem
	{
		[JsonProperty("title")]
		public string Title { get ; set; }

		[JsonProperty("type"), JsonConverter (typeof(StringEnumConverter))]
		public MenuItemType Type { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("icon")]
		public string IconUrl { get; set;}
	}
}
