// Part of the Android device stand-in (no Android SDK here): the phone's state that the SDK stand-ins
// share with the device runner (stubs/Device): its settings, the main thread, the activities, the
// notification tray and the addresses handed to other apps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace ElleVex.Stubs.Android
{
	public static class DeviceState
	{
		public static string Locale = "nl_NL";
		public static double Dpi = 320;
		public static string FacebookUser = "Facebook User";
		public static bool LocationOn = true;

		/// <summary>Runs work on the main thread (the device sets it; inline until then).</summary>
		public static Action<Action> Post = a => a();

		public static readonly List<Activity> Activities = new List<Activity>();
		public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
		public static readonly SortedDictionary<int, Notification> Tray = new SortedDictionary<int, Notification>();

		/// <summary>Addresses handed to other apps since the screen was last printed ("browser: http://...").</summary>
		public static readonly List<string> Opened = new List<string>();

		public static event Action<Xamarin.Forms.Application> ApplicationLoaded;

		internal static void OnApplicationLoaded(Xamarin.Forms.Application app) => ApplicationLoaded?.Invoke(app);

		public static Activity CurrentActivity => Activities.LastOrDefault();

		/// <summary>The app's process ends: its activities and Facebook trackers go (the tray stays).</summary>
		public static void EndApp()
		{
			Activities.Clear();
			Xamarin.Facebook.AccessTokenTracker.Tracking.Clear();
			Xamarin.Facebook.ProfileTracker.Tracking.Clear();
		}

		/// <summary>The types of the loaded assemblies that carry attribute T (activities, services).</summary>
		public static IEnumerable<(Type Type, T Attribute)> Components<T>() where T : Attribute =>
			from a in AppDomain.CurrentDomain.GetAssemblies() where !a.IsDynamic
			from t in SafeTypes(a) from at in t.GetCustomAttributes<T>(false) select (t, at);

		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}

		/// <summary>Starts the activity an intent names, or the one whose intent filter takes its action;
		/// a view intent goes to the app for the address's scheme.</summary>
		public static void StartActivity(Context from, Intent intent)
		{
			var type = intent.Component ?? (intent.Action == Intent.ActionMain
				? Components<ActivityAttribute>().Where(c => c.Attribute.MainLauncher).Select(c => c.Type).FirstOrDefault() : null) ?? Components<IntentFilterAttribute>()
				.Where(c => typeof(Activity).IsAssignableFrom(c.Type) && c.Attribute.Actions.Contains(intent.Action))
				.Select(c => c.Type).FirstOrDefault();
			if (type == null)
			{
				if (intent.Action == Intent.ActionView && intent.Data != null)
				{
					var s = intent.Data.Scheme;
					Opened.Add((s == "tel" ? "dialer" : s == "mailto" ? "mail" : s == "geo" ? "maps" : s.StartsWith("http") ? "browser" : "viewer") + ": " + intent.Data);
				}
				return;
			}
			var running = Activities.FirstOrDefault(a => a.GetType() == type);
			var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? global::Android.Content.PM.LaunchMode.Multiple;
			if (running != null && (mode != global::Android.Content.PM.LaunchMode.Multiple || (intent.Flags & ActivityFlags.ClearTop) != 0))
			{
				running.Intent = intent;
				running.OnNewIntent(intent);
				return;
			}
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			if (type.GetCustomAttribute<ActivityAttribute>()?.NoHistory != true)
				Activities.Add(activity);
			activity.OnCreate(null);
		}
	}
}
