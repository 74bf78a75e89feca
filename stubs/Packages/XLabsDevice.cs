// Stand-in for XLabs.Platform.Device (not served here): the device and display members the app reads.
namespace XLabs.Platform.Device
{
	public interface IDisplay
	{
		double Xdpi { get; }
		double Ydpi { get; }
	}

	public interface IDevice
	{
		IDisplay Display { get; }
	}
}
