using System.Threading.Tasks;
using Ellevex.Core.Services;

namespace Ellevex.Core.Models
{
    public class EllevexViewModel
    {
        public ElleVex.Content.Ellevex Ellevex { get; private set; }

        /// <summary>Loads the city settings from the address url into Ellevex.</summary>
        public async Task Get(string url)
        {
            Ellevex = await new EllevexClient().Get<ElleVex.Content.Ellevex>(url);
        }
    }
}
