/*
 * Platform hook that turns coordinates into a LocationAddress asynchronously.
 */
using Ellevex.Core.Utilities;
using System.Threading.Tasks;

namespace Ellevex.Core.Services
{
    public interface IReverseGeocode
    {
        Task<LocationAddress> ReverseGeoCodeLatLonAsync(double lat, double lon);
    }
}
