/*
 * Platform service contract exposing the current device and starting native login.
 */
using XLabs.Platform.Device;

namespace ElleVex.Common.Services
{
	public interface IDeviceService
	{
		IDevice CurrentDevice { get; }

		void BeginNativeLogin();
	}
}
