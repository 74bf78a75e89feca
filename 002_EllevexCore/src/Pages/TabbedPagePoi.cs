using Ellevex.Core.Models;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
    /// <summary>The tabs of one POI; the caller adds the details, description, map, media and rating pages.</summary>
    public class TabbedPagePoi : TabbedPage
    {
        public TabbedPagePoi(ElleVex.Content.POI poi)
        {
            BarTextColor = Color.White;
            BarBackgroundColor = Color.FromHex(Config.Get.PrimaryColor);
        }
    }
}
