// Part of the Android device stand-in: the Xamarin.Forms platform services of the phone (its main
// thread, timers, named sizes, the browser hand-off, screen metrics, the ticker for animations, the
// store of Application.Properties in the data folder) and the watch on HTTP requests in flight.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ElleVex.Stubs.Android;

namespace ElleVex.Stubs.Device
{
	/// <summary>The main thread's queue; work posted from an app run that was ended is dropped.</summary>
	sealed class MainThread : SynchronizationContext
	{
		public static readonly BlockingCollection<(MainThread Owner, Action Work)> Queue = new BlockingCollection<(MainThread, Action)>();
		public static Thread Thread;
		public static int Busy;
		public bool Ended;

		public override void Post(SendOrPostCallback d, object state) => Queue.Add((this, () => d(state)));
		public override void Send(SendOrPostCallback d, object state) => d(state);
		public override SynchronizationContext CreateCopy() => this;
		public void Run(Action work) => Queue.Add((this, work));
	}

	sealed class PlatformServices : IPlatformServices
	{
		public static MainThread Context;
		static readonly HttpClient Http = new HttpClient();

		public bool IsInvokeRequired => Thread.CurrentThread != MainThread.Thread;
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		public string RuntimePlatform => Xamarin.Forms.Device.Android;
		public void BeginInvokeOnMainThread(Action action) => Context.Run(action);
		public Ticker CreateTicker() => new PhoneTicker();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
		public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
		public Color GetNamedColor(string name) => Color.Default;
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);
		public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();
		public void QuitApplication() { }
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(Math.Min(widthConstraint, 360), 40));

		/// <summary>As on Android: a view intent for the address, which the phone hands to the app for its scheme.</summary>
		public void OpenUriAction(Uri uri) => DeviceState.StartActivity(null, new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.AbsoluteUri)));

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			var context = Context;
			Timer timer = null;
			timer = new Timer(_ => context.Run(() =>
			{
				if (!context.Ended && callback())
					timer.Change(interval, Timeout.InfiniteTimeSpan);
				else
					timer.Dispose();
			}), null, interval, Timeout.InfiniteTimeSpan);
		}

		/// <summary>Android's sizes in scaled pixels.</summary>
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
		{
			NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
			NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14,
		};
	}

	/// <summary>A portrait phone screen of 1080 x 1920 pixels at the device's density.</summary>
	sealed class PhoneInfo : DeviceInfo
	{
		public PhoneInfo() => CurrentOrientation = Xamarin.Forms.Internals.DeviceOrientation.Portrait;
		public override Size PixelScreenSize => new Size(1080, 1920);
		public override double ScalingFactor => DeviceState.Dpi / 160.0;
		public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);
	}

	sealed class PhoneTicker : Ticker
	{
		public static bool Running;
		Timer _timer;
		protected override void EnableTimer()
		{
			Running = true;
			var context = PlatformServices.Context;
			_timer = new Timer(_ => context.Run(() => SendSignals()), null, 16, 16);
		}
		protected override void DisableTimer()
		{
			Running = false;
			_timer?.Dispose();
		}
	}

	/// <summary>The app's private files: the folder "store" in the device's data folder.</summary>
	sealed class AppStore : IIsolatedStorageFile
	{
		static string Full(string path) => Path.Combine(Path.GetDirectoryName(PropertiesStore.File), "store", path);
		public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
	}

	sealed class SystemResources : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	/// <summary>Application.Properties live in properties.json in the device's data folder.</summary>
	sealed class PropertiesStore : IDeserializer
	{
		public static string File;

		public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(
			System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, object>());

		public Task SerializePropertiesAsync(IDictionary<string, object> properties)
		{
			System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(properties, Formatting.Indented));
			return Task.CompletedTask;
		}
	}

	/// <summary>Counts the HTTP requests in flight (the device prints only when none is).</summary>
	sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		public static int InFlight;
		public void OnNext(DiagnosticListener listener)
		{
			if (listener.Name == "HttpHandlerDiagnosticListener")
				listener.Subscribe(this);
		}
		public void OnNext(KeyValuePair<string, object> e)
		{
			if (e.Key == "System.Net.Http.Request")
				Interlocked.Increment(ref InFlight);
			else if (e.Key == "System.Net.Http.Response")
				Interlocked.Decrement(ref InFlight);
		}
		public void OnCompleted() { }
		public void OnError(Exception error) { }
	}
}
