// The Android device stand-in's runner (no Android device or emulator here): one process that plays
// the phone. It starts the portal stand-in, points the app at it (ELLEVEX_BASE_URL, HTTP_PROXY), sets up
// the Xamarin.Forms platform, launches the head's MainLauncher activity, and then reads commands from
// standard input, printing the screen after each once the app is quiet. See README: "Start" and
// "Device commands and settings".
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using DeviceOrientation.Forms.Plugin.Abstractions;
using DeviceOrientation.Forms.Plugin.Droid;
using ElleVex.Stubs.Android;
using ElleVex.Stubs.Portal;
using Firebase.Messaging;
using Microsoft.AppCenter.Analytics;
using Plugin.Geolocator;
using TK.CustomMap;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using AWebView = Android.Webkit.WebView;
using FormsDevice = Xamarin.Forms.Device;

namespace ElleVex.Stubs.Device
{
	public static class Phone
	{
		static TextWriter Out;
		static Application App;
		static FirebaseMessagingService Messaging;
		static Screen TheScreen = new Screen();
		static readonly object AlertHost = new object();
		static readonly List<object> Pending = new List<object>();
		static readonly List<string> Events = new List<string>();
		static Entry Typed;
		static Action Started;

		public static int Main(string[] args) => Run(args);

		/// <summary>Runs the phone: settings from args (or ELLEVEX_DEVICE_* variables), commands from standard
		/// input. onStarted runs on the main thread after LoadApplication (again after a restart), before
		/// the commands are read.</summary>
		public static int Run(string[] args, Action<Application> onStarted = null)
		{
			Out = Console.Out;
			var (settings, intentAction, extras, open) = Parse(args);
			string Setting(string name, string fallback) => settings.TryGetValue(name, out var v) ? v
				: Environment.GetEnvironmentVariable("ELLEVEX_DEVICE_" + name.ToUpperInvariant().Replace('-', '_')) ?? fallback;

			var data = Path.GetFullPath(Setting("data", Path.Combine(Path.GetTempPath(), "ellevex-device")));
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("ELLEVEX_DATA_DIR", data);
			PropertiesStore.File = Path.Combine(data, "properties.json");
			DeviceState.Locale = Setting("locale", "nl_NL");
			DeviceState.Dpi = double.Parse(Setting("dpi", "320"), System.Globalization.CultureInfo.InvariantCulture);
			DeviceState.FacebookUser = Setting("fb-user", "Facebook User");
			DeviceState.LocationOn = Setting("location", "on") != "off";
			var position = Setting("position", "48.1372,11.5756").Split(',').Select(p => double.Parse(p, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			if (CrossGeolocator.Current is GeolocatorImplementation geolocator)
			{
				geolocator.Latitude = position[0];
				geolocator.Longitude = position[1];
				geolocator.IsGeolocationEnabled = DeviceState.LocationOn;
			}

			// The app reaches the portal stand-in through the proxy before it makes any request.
			DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
			using var portal = PortalServer.Start();
			var online = Setting("network", "on") != "off";
			if (!online)
				portal.Stop(); // offline: nothing answers at the proxy's address
			Environment.SetEnvironmentVariable("ELLEVEX_BASE_URL", "http://m.cityportal.example");
			Environment.SetEnvironmentVariable("HTTP_PROXY", portal.ProxyUri.ToString());
			HttpClient.DefaultProxy = new WebProxy(portal.ProxyUri);
			WebRequest.DefaultWebProxy = new WebProxy(portal.ProxyUri);

			// The installed app: every assembly beside the device (Android reads them from the APK).
			foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				try { Assembly.LoadFrom(file); } catch (BadImageFormatException) { }
			MainThread.Thread = Thread.CurrentThread;
			FormsDevice.Info = new PhoneInfo();
			// The idiom is fixed to phone whatever the dpi setting, whereas Xamarin.Forms on
			// Android derives it from the screen's size.
			FormsDevice.SetIdiom(TargetIdiom.Phone);
			Analytics.EventTracked += e => { lock (Events) Events.Add(e); };
			DeviceState.Post = work => PlatformServices.Context.Run(work);
			DeviceState.ApplicationLoaded += app => App = app;
			Out.WriteLine($"device: locale {DeviceState.Locale}, {DeviceState.Dpi} dpi, position {position[0]},{position[1]}, location {(DeviceState.LocationOn ? "on" : "off")}, network {(online ? "on" : "off")}, Facebook user \"{DeviceState.FacebookUser}\", data {data}");

			// The caller's part of the start (--open, onStarted) runs again after a restart.
			Started = () => { if (open != null) Open(open); onStarted?.Invoke(App); };
			Launch(intentAction, extras);
			Started();
			Settle();
			Print();

			var lines = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			while (true)
			{
				string line = null;
				while (!lines.IsCompleted && !lines.TryTake(out line, 10))
					RunPending(0);
				if (line == null || line.Trim() == "quit")
					break;
				if (line.Trim().Length == 0)
					continue;
				Out.WriteLine("> " + line.Trim());
				try
				{
					Command(line.Trim());
				}
				catch (Exception e)
				{
					Out.WriteLine("error: " + (e.InnerException ?? e).Message);
				}
				Settle();
				Print();
			}
			Out.Flush();
			return 0;
		}

		static (Dictionary<string, string>, string, Dictionary<string, string>, List<string>) Parse(string[] args)
		{
			var settings = new Dictionary<string, string>();
			var extras = new Dictionary<string, string>();
			string action = null;
			List<string> open = null;
			for (int i = 0; i < args.Length; i++)
			{
				var name = args[i].TrimStart('-');
				if (name == "intent" || name == "open")
				{
					var values = new List<string>();
					while (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
						values.Add(args[++i]);
					if (name == "open")
						open = values;
					else
					{
						action = values.FirstOrDefault();
						foreach (var kv in values.Skip(1).Where(v => v.Contains('=')))
							extras[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
					}
				}
				else if (i + 1 < args.Length)
					settings[name] = args[++i];
			}
			return (settings, action, extras, open);
		}

		/// <summary>Starts the app as Android does: the launcher (or the intent's) activity, then the
		/// Firebase service's fresh token. The page lifecycle runs before any queued main-thread work.</summary>
		static void Launch(string action, Dictionary<string, string> extras)
		{
			var context = PlatformServices.Context = new MainThread();
			SynchronizationContext.SetSynchronizationContext(context);
			FormsDevice.PlatformServices = new PlatformServices();
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
			DependencyService.Register<IDeserializer, PropertiesStore>();
			DependencyService.Register<IDeviceOrientation, DeviceOrientationImplementation>();
			// Alerts and action sheets wait in Pending, only the first is printed, and each stays
			// until it is answered or dismissed with back, instead of opening the dialogs that
			// Xamarin.Forms' Android platform shows.
			MessagingCenter.Subscribe<Page, AlertArguments>(AlertHost, Page.AlertSignalName, (page, alert) => Pending.Add(alert));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(AlertHost, Page.ActionSheetSignalName, (page, sheet) => Pending.Add(sheet));

			var intent = new Intent(action ?? Intent.ActionMain);
			foreach (var kv in extras ?? new Dictionary<string, string>())
				intent.PutExtra(kv.Key, kv.Value);
			DeviceState.StartActivity(null, intent);
			TheScreen.Walk(App);

			var service = DeviceState.Components<IntentFilterAttribute>()
				.FirstOrDefault(c => typeof(FirebaseMessagingService).IsAssignableFrom(c.Type) && c.Attribute.Actions.Contains("com.google.firebase.MESSAGING_EVENT")).Type;
			Messaging = service == null ? null : (FirebaseMessagingService)Activator.CreateInstance(service);
			// A new made-up token comes on every launch, restarts included, whereas on a phone
			// OnNewToken comes only when Firebase issues or refreshes a token.
			var token = "fcm-" + Guid.NewGuid().ToString("N");
			if (Messaging != null)
				context.Run(() => Messaging.OnNewToken(token));
		}

		/// <summary>The app's process ends (queued work, subscriptions, services, activities go) and
		/// starts again on the same data folder, as after a swipe from the recent apps.</summary>
		static void Restart()
		{
			// Only the parts cleared below start fresh: static fields of the loaded app assemblies
			// keep their values, whereas a new Android process would load them anew.
			PlatformServices.Context.Ended = true;
			while (MainThread.Queue.TryTake(out _)) { }
			typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			var services = (IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			lock (services)
				services.Clear();
			DeviceState.EndApp();
			Application.Current = null;
			App = null;
			Pending.Clear();
			lock (Events)
				Events.Clear();
			Typed = null;
			TheScreen = new Screen();
			Launch(null, null);
			Started();
		}

		/// <summary>A caller opens a page on the running app, in a NavigationPage: --open Type [arguments],
		/// or --open page.xaml.
		/// The page's commands and On*Clicked handlers become toolbar items, as a caller would bind them.</summary>
		static void Open(List<string> open)
		{
			Page page;
			if (open[0].EndsWith(".xaml"))
				page = new ContentPage().LoadFromXaml(File.ReadAllText(open[0]));
			else
			{
				var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(open[0])).First(t => t != null);
				var ctor = type.GetConstructors().First(c => c.GetParameters().Length == open.Count - 1);
				page = (Page)ctor.Invoke(ctor.GetParameters().Select((p, i) => p.ParameterType == typeof(Uri) ? new Uri(open[i + 1])
					: Convert.ChangeType(open[i + 1], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
			}
			foreach (var p in page.GetType().GetProperties().Where(p => p.PropertyType == typeof(System.Windows.Input.ICommand) && p.Name.EndsWith("Command")))
				page.ToolbarItems.Add(new ToolbarItem { Text = p.Name.Substring(0, p.Name.Length - 7), Command = (System.Windows.Input.ICommand)p.GetValue(page) });
			foreach (var m in page.GetType().GetMethods().Where(m => m.Name.StartsWith("On") && m.Name.EndsWith("Clicked") && m.GetParameters().Length == 2))
				page.ToolbarItems.Add(new ToolbarItem { Text = m.Name.Substring(2, m.Name.Length - 9), Command = new Command(() => m.Invoke(page, new object[] { page, EventArgs.Empty })) });
			App.MainPage.Navigation.PushModalAsync(new NavigationPage(page));
		}

		// ---- the main thread ----

		static bool RunPending(int timeout)
		{
			if (!MainThread.Queue.TryTake(out var item, timeout))
				return false;
			if (item.Owner.Ended)
				return true;
			// An exception in the app's main-thread work is printed and the app runs on, whereas
			// on Android an uncaught exception ends the app's process.
			try
			{
				item.Work();
			}
			catch (Exception e)
			{
				Out.WriteLine("app error: " + (e.InnerException ?? e).Message);
			}
			TheScreen.Walk(App);
			return true;
		}

		/// <summary>Runs main-thread work until the app is quiet: nothing queued, no page or HTTP load
		/// in flight and no animation, for 250 ms (20 s at most).</summary>
		static void Settle()
		{
			TheScreen.Walk(App);
			var clock = Stopwatch.StartNew();
			var quietSince = TimeSpan.MinValue;
			while (clock.Elapsed < TimeSpan.FromSeconds(20))
			{
				if (RunPending(20))
				{
					quietSince = TimeSpan.MinValue;
					continue;
				}
				if (AWebView.Loading > 0 || HttpWatch.InFlight > 0 || PhoneTicker.Running)
					quietSince = TimeSpan.MinValue;
				else if (quietSince == TimeSpan.MinValue)
					quietSince = clock.Elapsed;
				else if (clock.Elapsed - quietSince > TimeSpan.FromMilliseconds(250))
					return;
			}
		}

		// ---- screen and commands ----

		static void Print()
		{
			Out.WriteLine("----");
			TheScreen.Show(App, Out);
			var alert = Pending.FirstOrDefault();
			if (alert is AlertArguments a)
				Out.WriteLine($"alert: {a.Title} | {a.Message} " + string.Join(" ", new[] { a.Accept, a.Cancel }.Where(b => b != null).Select(b => $"[{b}]")));
			else if (alert is ActionSheetArguments s)
				Out.WriteLine($"sheet: {s.Title} " + string.Join(" ", (s.Buttons ?? new string[0]).Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null).Select(b => $"[{b}]")));
			foreach (var n in DeviceState.Tray.Values)
				Out.WriteLine($"notification: {n.Title} | {n.Text}");
			foreach (var o in DeviceState.Opened)
				Out.WriteLine("opened: " + o);
			DeviceState.Opened.Clear();
			lock (Events)
			{
				foreach (var e in Events)
					Out.WriteLine("analytics: " + e);
				Events.Clear();
			}
			Out.WriteLine("====");
			Out.Flush();
		}

		static Screen.Target Find(string kind, string name)
		{
			TheScreen.Show(App, TextWriter.Null);
			var targets = TheScreen.Targets.Where(t => kind == null || t.Kind == kind).ToList();
			return targets.FirstOrDefault(t => t.Names.Contains(name))
				?? targets.FirstOrDefault(t => t.Names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
				?? throw new Exception($"nothing to {(kind ?? "tap")} named \"{name}\" on the screen");
		}

		static AWebView VisibleWebView()
		{
			var web = (WebView)FindFirst("web").Item;
			return TheScreen.Native(web) as AWebView ?? throw new Exception("the web view has no page");
		}

		static void Command(string line)
		{
			var verb = line.Split(' ')[0];
			var rest = line.Substring(verb.Length).Trim();
			switch (verb)
			{
				case "tap":
					var target = Find(null, rest);
					if (target.Tap == null)
						throw new Exception($"\"{rest}\" cannot be tapped");
					target.Tap();
					break;
				case "type":
					Typed = (Entry)FindFirst("entry").Item;
					Typed.Text = rest;
					break;
				case "enter":
					(Typed ?? (Entry)FindFirst("entry").Item).SendCompleted();
					break;
				case "link":
					VisibleWebView().ClickLink(rest);
					break;
				case "js":
					VisibleWebView().CallInterfaces(rest);
					break;
				case "answer":
					Answer(rest);
					break;
				case "back":
					Back();
					break;
				case "pin":
					Find("pin", rest).Tap();
					break;
				case "push":
					var parts = rest.Split('|');
					var data = new Dictionary<string, string> { ["notification_id"] = parts[0] };
					if (parts.Length > 1) data["notification_title"] = parts[1];
					if (parts.Length > 2) data["notification_body"] = parts[2];
					Messaging.OnMessageReceived(new RemoteMessage(data));
					break;
				case "restart":
					Restart();
					break;
				default:
					throw new Exception("unknown command " + verb + " (tap, type, enter, link, js, answer, back, pin, push, restart, quit)");
			}
		}

		static Screen.Target FindFirst(string kind)
		{
			TheScreen.Show(App, TextWriter.Null);
			return TheScreen.Targets.FirstOrDefault(t => t.Kind == kind) ?? throw new Exception($"no {kind} on the screen");
		}

		static void Answer(string button)
		{
			var pending = Pending.FirstOrDefault() ?? throw new Exception("no alert on the screen");
			if (pending is AlertArguments a)
			{
				if (button != a.Accept && button != a.Cancel)
					throw new Exception($"the alert has no button \"{button}\"");
				Pending.RemoveAt(0);
				a.SetResult(button == a.Accept && a.Accept != null);
			}
			else if (pending is ActionSheetArguments s)
			{
				if (!(s.Buttons ?? new string[0]).Concat(new[] { s.Cancel, s.Destruction }).Contains(button))
					throw new Exception($"the sheet has no button \"{button}\"");
				Pending.RemoveAt(0);
				s.SetResult(button);
			}
		}

		/// <summary>Android's back key: it closes an alert, then pops the top modal page, then lets
		/// MainPage handle it (drawer, navigation); else the app goes to the background.</summary>
		static void Back()
		{
			if (Pending.Count > 0)
			{
				var pending = Pending[0];
				Pending.RemoveAt(0);
				if (pending is AlertArguments a) a.SetResult(false);
				else ((ActionSheetArguments)pending).SetResult(null);
				return;
			}
			var modal = App.MainPage.Navigation.ModalStack;
			if (modal.Count > 0)
			{
				if (!modal[modal.Count - 1].SendBackButtonPressed())
					App.MainPage.Navigation.PopModalAsync();
				return;
			}
			// Nothing else happens here: the app stays on the screen and its OnSleep is not
			// called, whereas on a phone the activity would leave the screen and Xamarin.Forms
			// would put the app to sleep.
			if (!App.MainPage.SendBackButtonPressed())
				Out.WriteLine("(the app went to the background)");
		}
	}
}
