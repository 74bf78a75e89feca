// Stand-in for the Xam.Plugin.Geolocator package (not served here). CrossGeolocator.Current is a
// settable static: the device replaces it or sets Latitude, Longitude and IsGeolocationEnabled on the
// default GeolocatorImplementation from its settings. GetPositionAsync fails while location is off,
// as on a phone.
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationEnabled { get; }
        bool IsGeolocationAvailable { get; }
        Task<Position> GetPositionAsync();
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public class GeolocatorImplementation : IGeolocator
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsGeolocationEnabled { get; set; } = true;
        public bool IsGeolocationAvailable { get; set; } = true;

        public Task<Position> GetPositionAsync()
        {
            if (!IsGeolocationEnabled || !IsGeolocationAvailable)
                return Task.FromException<Position>(new InvalidOperationException("Location is off."));
            return Task.FromResult(new Position(Latitude, Longitude));
        }
    }

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; set; } = new GeolocatorImplementation();
    }
}
