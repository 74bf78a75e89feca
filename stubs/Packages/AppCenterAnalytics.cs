// Stand-in for Microsoft.AppCenter.Analytics (not served here): events are recorded in memory so the
// device stand-in can show them; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		public static readonly List<string> Events = new List<string>();

		public static event Action<string> EventTracked;

		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
			var text = name;
			if (properties != null)
			{
				var parts = new List<string>();
				foreach (var pair in properties)
					parts.Add(pair.Key + "=" + pair.Value);
				text += " {" + string.Join(", ", parts) + "}";
			}
			lock (Events)
				Events.Add(text);
			EventTracked?.Invoke(text);
		}
	}
}
