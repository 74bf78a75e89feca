/*
 * Computes the great-circle distance in kilometres between two latitude/longitude points given in
 * degrees, using the spherical law of cosines.
 */
using System;
using System.Linq;

namespace Ellevex.Core.HelpClasses
{
    public class MapGeoUtils
    {
        public MapGeoUtils()
        {
        }

        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            var theta = lon1 - lon2;
            var dist = Math.Sin(deg2rad(lat1))*Math.Sin(deg2rad(lat2)) +
                       Math.Cos(deg2rad(lat1))*Math.Cos(deg2rad(lat2))*Math.Cos(deg2rad(theta));
            // Rounding can push the cosine just past ±1, for example for identical points, and
            // clamping keeps Acos from returning NaN.
            dist = Math.Min(1.0, Math.Max(-1.0, dist));
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            // Degrees of arc times 60 gives nautical miles, times 1.1515 statute miles, times
            // 1.609344 kilometres, so one degree comes to about 111.19 km.
            dist = dist*60*1.1515*1.609344;
            return (dist);
        }

        private static double deg2rad(double deg)
        {
            return (deg*Math.PI/180.0);
        }

        private static double rad2deg(double rad)
        {
            return (rad/Math.PI*180.0);
        }
    }
}
