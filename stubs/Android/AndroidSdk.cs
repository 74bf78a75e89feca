// Stand-in for the Android SDK (Mono.Android, not served here): the activity, service, intent, bundle,
// resource, notification, log and view types that the head calls, doing their work on the device
// stand-in's state (ElleVex.Stubs.Android.DeviceState), and the Java types the head uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ElleVex.Stubs.Android;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		/// <summary>
		/// Does nothing in this stub; on Xamarin.Android, Dispose releases the object's Java peer
		/// reference.
		/// </summary>
		public void Dispose() { }
	}
}

namespace Java.Util
{
	public class Date : Java.Lang.Object, IComparable<Date>
	{
		public DateTime Time { get; }
		public Date() : this(DateTime.UtcNow) { }
		public Date(DateTime time) { Time = time; }
		public int CompareTo(Date other) => Time.CompareTo(other.Time);
	}

	public class Locale : Java.Lang.Object
	{
		readonly string _name;
		Locale(string name) { _name = name; }
		/// <summary>The device's language setting, as "nl_NL".</summary>
		public static Locale Default => new Locale(DeviceState.Locale);
		public override string ToString() => _name;
	}
}

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ExportAttribute : Attribute
	{
		public string Name { get; }
		public ExportAttribute(string name) { Name = name; }
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>Resource ids are fixed in the Resource class here; nothing to update.</summary>
		public static void UpdateIdValues() { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { }
	}
}

namespace Android.Media
{
	/// <summary>Only the namespace is used by the head.</summary>
	internal static class MediaNamespace { }
}

namespace Android.Util
{
	public static class Log
	{
		public static readonly List<string> Lines = new List<string>();
		/// <summary>
		/// Appends "tag: msg" to Lines and returns 0, unlike Android's Log.d, which writes to
		/// logcat and returns the number of bytes written.
		/// </summary>
		public static int Debug(string tag, string msg) { lock (Lines) Lines.Add(tag + ": " + msg); return 0; }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string _text;
		Uri(string text) { _text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		/// <summary>
		/// Lower-cases the scheme and gives an empty string when there is no colon, whereas
		/// Android's Uri.getScheme keeps the case and gives null for a relative reference.
		/// </summary>
		public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')).ToLowerInvariant() : "";
		public override string ToString() => _text;
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
		public void PutString(string key, string value) => Values[key] = value;
		public string GetString(string key) => Values.TryGetValue(key, out var v) ? v : null;
		public void PutAll(Bundle bundle) { foreach (var p in bundle.Values) Values[p.Key] = p.Value; }
		public ICollection<string> KeySet() => Values.Keys;
	}
}

namespace Android.Content.PM
{
	[Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, UiMode = 0x200, ScreenLayout = 0x100, SmallestScreenSize = 0x800 }
	public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Content.Res
{
	/// <summary>Resolves a resource id to its name through the app's Resource class and reads the
	/// string from Resources/values/strings.xml beside the program.</summary>
	public class Resources : Java.Lang.Object
	{
		readonly Assembly _app;
		internal Resources(Assembly app) { _app = app; }

		public string GetString(int id)
		{
			var name = _app.GetTypes().Where(t => t.Name == "String" && t.DeclaringType?.Name == "Resource")
				.SelectMany(t => t.GetFields()).FirstOrDefault(f => f.IsLiteral && (int)f.GetValue(null) == id)?.Name
				?? throw new Exception($"Resources$NotFoundException: String resource ID #0x{id:x}");
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml");
			// Reads strings.xml from disk on each call and ignores locale-specific values folders,
			// unlike Android, which reads the compiled resources for the device configuration.
			return XDocument.Load(file).Root.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
		}
	}
}

namespace Android.Content
{
	using Android.OS;

	[Flags] public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000 }

	public class Context : Java.Lang.Object
	{
		public const string NotificationService = "notification";

		public Android.Content.Res.Resources Resources => new Android.Content.Res.Resources(GetType().Assembly);

		public void StartActivity(Intent intent) => DeviceState.StartActivity(this, intent);

		/// <summary>
		/// Only "notification" gives a service here and every other name gives null, while Android
		/// returns a manager for each system service name it defines.
		/// </summary>
		public object GetSystemService(string name) => name == NotificationService ? new Android.App.NotificationManager() : null;
	}

	public class ContextWrapper : Context { }

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";

		internal Type Component;
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public ActivityFlags Flags { get; private set; }
		public Bundle Extras { get; private set; }

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { Component = type; }

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

		public Intent PutExtras(Bundle extras)
		{
			Extras ??= new Bundle();
			Extras.PutAll(extras);
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			Extras ??= new Bundle();
			Extras.PutString(name, value);
			return this;
		}
	}
}

namespace Android.App
{
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
	}

	public class Activity : ContextWrapper
	{
		public Intent Intent { get; set; }

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }
		protected internal virtual void OnNewIntent(Intent intent) { }
	}

	public class Service : ContextWrapper { }

	[Flags] public enum PendingIntentFlags { OneShot = 0x40000000, Immutable = 0x4000000, UpdateCurrent = 0x8000000 }

	public class PendingIntent : Java.Lang.Object
	{
		public Context Context { get; private set; }
		public Intent Intent { get; private set; }

		/// <summary>
		/// Ignores requestCode and flags and always makes a new PendingIntent, while Android can
		/// return an existing one that matches the intent and requestCode and, with UpdateCurrent,
		/// replaces its extras.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent { Context = context, Intent = intent };

		/// <summary>A tap on the notification: starts the activity it holds.</summary>
		public void Send() => Context.StartActivity(Intent);
	}

	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

	public class NotificationChannel : Java.Lang.Object
	{
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; private set; }
		public int SmallIcon { get; private set; }
		public string Title { get; private set; }
		public string Text { get; private set; }
		public bool AutoCancel { get; private set; }
		public PendingIntent ContentIntent { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly Notification _n = new Notification();
			public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
			public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
			public Builder SetContentTitle(string title) { _n.Title = title; return this; }
			public Builder SetContentText(string text) { _n.Text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			public Notification Build() => _n;
		}
	}

	/// <summary>Notifications reach the tray only on a channel that was created, as on Android 8 and later.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		public void CreateNotificationChannel(NotificationChannel channel) => DeviceState.Channels[channel.Id] = channel;

		public void Notify(int id, Notification notification)
		{
			if (notification.ChannelId != null && DeviceState.Channels.ContainsKey(notification.ChannelId))
				DeviceState.Tray[id] = notification;
			else
				Android.Util.Log.Debug("NotificationService", "No Channel found for " + notification.ChannelId);
		}
	}
}

namespace Android.Views
{
	[Flags] public enum GravityFlags { Center = 0x11, Left = 3, Right = 5 }

	public class View : Java.Lang.Object
	{
		public Android.Content.Context Context { get; }
		public View(Android.Content.Context context) { Context = context; }
		/// <summary>Writes the view to the log, as Android's View.debug(depth) does.</summary>
		public void Debug(int depth) => Android.Util.Log.Debug("View", new string(' ', depth) + GetType().Name);
	}
}

namespace Android.Widget
{
	public class TextView : Android.Views.View
	{
		public TextView(Android.Content.Context context) : base(context) { }
		public virtual string Text { get; set; }
		public Android.Views.GravityFlags Gravity { get; set; }
	}

	public class Button : TextView
	{
		public Button(Android.Content.Context context) : base(context) { }
		public event EventHandler Click;
		/// <summary>A tap on the button.</summary>
		public virtual bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return true; }
	}
}
