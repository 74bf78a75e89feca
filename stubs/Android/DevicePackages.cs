// Stand-ins for the device side of packages that are not served here or throw off a device: XLabs'
// AndroidDevice (the display's density from the device setting --dpi) and Xamarin.Essentials' Platform
// and Permissions (location is granted while the device setting --location is on).
using System.Threading.Tasks;
using ElleVex.Stubs.Android;

namespace XLabs.Platform.Device
{
	public class AndroidDevice : IDevice
	{
		class AndroidDisplay : IDisplay
		{
			public double Xdpi => DeviceState.Dpi;
			public double Ydpi => DeviceState.Dpi;
		}

		public static IDevice CurrentDevice { get; } = new AndroidDevice();
		public IDisplay Display { get; } = new AndroidDisplay();
	}
}

namespace Xamarin.Essentials
{
	public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

	public static class Platform
	{
		public static Android.Content.Context AppContext { get; private set; }
		public static Android.App.Activity CurrentActivity => DeviceState.CurrentActivity;
		public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => AppContext = activity;
	}

	public static class Permissions
	{
		public class LocationWhenInUse
		{
			Task<PermissionStatus> Status() => Task.FromResult(DeviceState.LocationOn ? PermissionStatus.Granted : PermissionStatus.Denied);
			public Task<PermissionStatus> CheckStatusAsync() => Status();
			public Task<PermissionStatus> RequestAsync() => Status();
		}
	}
}
