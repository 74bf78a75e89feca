/*
 * Android IDeviceService: returns the XLabs current device; BeginNativeLogin does nothing on this
 * platform.
 */
using ElleVex.Common.Services;
using XLabs.Platform.Device;

namespace ElleVex.Droid.Services
{
	public class DeviceService : IDeviceService
	{
        public IDevice CurrentDevice
        {
            get
            {
                return AndroidDevice.CurrentDevice;
            }
        }

        public void BeginNativeLogin()
		{
		}
    }
}
