// Stand-in for the Xamarin.Forms.Maps package (not served here): the members the city-guide pages call.
// Map is a plain View that records the region it was last moved to in VisibleRegion.
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }
        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
    }

    public class Map : View
    {
        public MapSpan VisibleRegion { get; private set; }
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }
}
