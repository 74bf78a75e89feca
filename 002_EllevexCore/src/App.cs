using ElleVex.Common.Models;
using ElleVex.Common.Views;
using Ellevex.Core.Models;
using Plugin.Geolocator;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Ellevex.Core
{
    /// <summary>
    /// The program's Application: shows ElleVex's MainPage and holds the values the city-guide pages read.
    /// </summary>
    public class App : Application
    {
        public App(PushNotification notification)
        {
            MainPage = new MainPage(notification);
        }

        /// <summary>Address of the city settings that Config loads.</summary>
        public static string AppUrl = "http://api.portal.example/api/Ellevex/1";

        /// <summary>City centre from the settings; the settings are loaded on the first read.</summary>
        public static double ElleVexLatitude => Config.Get.CenterLatitude ?? 0;
        public static double ElleVexLongitude => Config.Get.CenterLongitude ?? 0;

        /// <summary>The device's position; 0 while the geolocator has none.</summary>
        public static double Latitude => DevicePosition()?.Latitude ?? 0;
        public static double Longitude => DevicePosition()?.Longitude ?? 0;

        public static double ScreenHeight => Device.Info.ScaledScreenSize.Height;

        static Xamarin.Forms.Maps.Position? DevicePosition()
        {
            try
            {
                return Task.Run(() => CrossGeolocator.Current.GetPositionAsync()).GetAwaiter().GetResult();
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
