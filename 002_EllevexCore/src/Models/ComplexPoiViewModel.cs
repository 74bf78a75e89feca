using System.Linq;
using System.Threading.Tasks;
using Ellevex.Core.Services;

namespace Ellevex.Core.Models
{
    public class ComplexPoiViewModel
    {
        public ComplexPoi Poi { get; private set; }

        /// <summary>Loads the POI with this id into Poi (null when the server knows none).</summary>
        public async Task<ComplexPoi> GetPoi(int id)
        {
            var list = await new EllevexClient().Get<ComplexPoi[]>("Poi/" + id);
            Poi = list?.FirstOrDefault();
            return Poi;
        }
    }
}
