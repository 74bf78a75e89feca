// Stand-in for Xamarin.Essentials' Browser and Launcher: the served 1.8.1 throws off a device. Both hand
// the address to the platform's Device.OpenUri, which the device stand-in shows on its screen.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public enum BrowserLaunchMode
	{
		SystemPreferred,
		External
	}

	public static class Browser
	{
		public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
		{
			Xamarin.Forms.Device.OpenUri(new Uri(uri));
			return Task.CompletedTask;
		}
	}

	public static class Launcher
	{
		public static Task OpenAsync(string uri)
		{
			Xamarin.Forms.Device.OpenUri(new Uri(uri));
			return Task.CompletedTask;
		}
	}
}
