// Stand-in for the DeviceOrientation plugin (not served here): the interface the pages get from
// DependencyService and a platform implementation that reads the orientation of Device.Info. The
// device registers it: DependencyService.Register<IDeviceOrientation, DeviceOrientationImplementation>().
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceOrientation.Forms.Plugin.Abstractions
{
    public enum DeviceOrientations { Undefined, Landscape, Portrait }

    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
    }
}

namespace DeviceOrientation.Forms.Plugin.Droid
{
    using DeviceOrientation.Forms.Plugin.Abstractions;

    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientations GetOrientation() =>
            Device.Info == null ? DeviceOrientations.Undefined
            : Device.Info.CurrentOrientation.IsLandscape() ? DeviceOrientations.Landscape : DeviceOrientations.Portrait;
    }
}
