using System.Threading.Tasks;
using Ellevex.Core.HelpClasses;
using Ellevex.Core.Models;
using Ellevex.Core.Services;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
    /// <summary>
    /// The media of a POI: its gallery pictures (one carousel page each), its panorama and its video,
    /// each only when the POI has it.
    /// </summary>
    public class TabbedPageMedia : TabbedPage
    {
        public TabbedPageMedia(ComplexPoi poi)
        {
            Title = "Mediagalerie";

            if (poi.Gallery?.Images?.Count > 0)
            {
                var pictures = new CarouselPage { Title = "Bilder" };
                var storage = new EllevexStorage();
                foreach (var picture in poi.Gallery.Images)
                {
                    string file = null;
                    Task.Run(async () => file = await storage.GetData(picture.Url)).Wait();
                    pictures.Children.Add(new PagedCarouselPage(new Image { Source = file }, poi));
                }
                Children.Add(pictures);
            }

            if (!string.IsNullOrEmpty(poi.PanoUrl))
                Children.Add(new ContentPagePoiPano(poi, poi) { Title = "Panorama" });

            if (!string.IsNullOrEmpty(poi.VideoUrl))
                Children.Add(new ContenPageVideo(poi, poi));
        }
    }
}
