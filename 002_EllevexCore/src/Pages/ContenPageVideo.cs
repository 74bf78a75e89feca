/*
 * Shows a point of interest's video in a web view under a header built from the passed complex
 * POI, and lets the user toggle that POI as a favorite. The constructor fetches the POI again by
 * id and blocks until the fetch ends. It then pulls a URL out of the POI's VideoUrl text with a
 * regex and normalizes its scheme before setting the web view source. OnAppearing reads the stored
 * favorites to pick the favorite image and wires the header tap to saveFavorites, which rereads
 * the list and either deletes or appends the id. OnSizeAllocated shows the header only in
 * portrait.
 */
using System;
using Xamarin.Forms;
using DeviceOrientation.Forms.Plugin.Abstractions;
using Ellevex.Core.Models;
using ElleVex.Content;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellevex.Core.Services;
using Ellevex.Core.POI.PoiHelpClasses;
using System.Text.RegularExpressions;

namespace Ellevex.Core.Pages
{
    public partial class ContenPageVideo : ContentPage
    {
        /// <summary>
        /// Its Id drives the fetch, the favorite lookup and the stored entry, and its AccountId
        /// drives analytics.
        /// </summary>
        ElleVex.Content.POI item;
        /// <summary>
        /// Passed with FavoriteImg to PoiHeader; this page later sets the image source and replaces
        /// the frame's tap recognizers.
        /// </summary>
        Frame FavoriteBtn;
        Xamarin.Forms.Image FavoriteImg;
        string iFrameSource;
        IDeviceOrientation _deviceOrientationSvc;
        double width;
        double height;

        public ContenPageVideo(ComplexPoi _cp, ElleVex.Content.POI _item)
        {
			item = _item;

            // PremiumLayout and VideoFrame are used only after this call.
            InitializeComponent();

            var ph = new PoiHelpClass(); 
            FavoriteImg = new Xamarin.Forms.Image();
            FavoriteBtn = new Frame();
            PremiumLayout.Children.Add(ph.PoiHeader(FavoriteImg, FavoriteBtn, _cp));

            Title = "Video";
            BackgroundColor = Color.Black;

            _deviceOrientationSvc = DependencyService.Get<IDeviceOrientation>();

            PremiumLayout.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);

            // A Level of 50 or more gives the header a 5-unit left padding.
            if (item.Level >= 50) {
                PremiumLayout.Padding = new Thickness(5, 0, 0, 0);
            }

            var vm = new ComplexPoiViewModel();
            ComplexPoi cPoi = null;
            // Wait blocks the constructor until GetPoi finishes, so cPoi is set before VideoUrl is
            // read below.
            Task.Run(async () =>
            {
                cPoi = await vm.GetPoi(item.Id);
            }).Wait();

            VideoFrame.HeightRequest = 400;
            VideoFrame.BackgroundColor = Color.Black;
            VideoFrame.VerticalOptions = LayoutOptions.CenterAndExpand;

            var htmlType = cPoi.VideoUrl;
            string dataHref = "data-href";
            string dailymotion = "dailymotion";
            string urlPattern = @"\b(([\w-]+:\/\/?|www[.])[^\s()<>]+(?:\([\w\d]+\)|([^[:punct:]\s]|)))";

            // Embeds with data-href or dailymotion use the first match only; with no match at all,
            // urlList[0] throws.
            if (htmlType.IndexOf(dataHref) > -1 || htmlType.IndexOf(dailymotion) > -1)
            {
                var urlList = new List<string>();

                foreach (Match m in Regex.Matches(htmlType, urlPattern))
                {
                    // Strips a leading data-href=' and the quotes left on a match so the bare address
                    // remains.
                    urlList.Add(m.Value.Replace("data-href='", string.Empty).Replace("'", string.Empty).Replace("\"", string.Empty));
                }

                VideoFrame.Source = new UrlWebViewSource() { Url = urlList[0] };
            }
            else
            {
                // Each match overwrites the source, so the last match in the text wins.
                foreach (Match m in Regex.Matches(htmlType, urlPattern))
                {
                    if (!m.Value.Contains("http://") && m.Value.Contains("//"))
                    {
                        if (!m.Value.Contains("https://"))
                        {
                            // Replace swaps every "//" in the match, not only the leading one.
                            VideoFrame.Source = new UrlWebViewSource() { Url = m.Value.Replace("//", "http://").Replace("'", string.Empty).Replace("\"", string.Empty) };
                        }
                        else
                        {
                            VideoFrame.Source = new UrlWebViewSource() { Url = m.Value.Replace("'", string.Empty).Replace("\"", string.Empty) };
                        }
                    }
                    else if (!m.Value.Contains("http://") && !m.Value.Contains("//"))
                    {
                        VideoFrame.Source = new UrlWebViewSource() { Url = "http://"+m.Value.Replace("'", string.Empty).Replace("\"", string.Empty) };
                    }
                    else
                    {
                        VideoFrame.Source = new UrlWebViewSource() { Url = m.Value.Replace("'", string.Empty).Replace("\"", string.Empty) };                       
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var favorites = new List<string>();
            var cappStorage = new EllevexStorage();
            Task.Run(async () =>
            {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            // Starts as fav_0 and switches to fav_1 only when the POI's id string is in the stored
            // list.
            FavoriteImg.Source = "fav_0";
            for (int i = 0; i < favorites.Count; i++)
            {
                var dato = favorites[i];
                if (dato.Equals(item.Id.ToString()))
                {
                    FavoriteImg.Source = "fav_1";
                    break;
                }
            }

            // The recognizer of an earlier appearance goes first, so one tap toggles once.
            TapGestureRecognizer tgrImage = new TapGestureRecognizer();
            tgrImage.Tapped += (s, e) => {
                saveFavorites(item.Id.ToString());
            };
            FavoriteBtn.GestureRecognizers.Clear();
            FavoriteBtn.GestureRecognizers.Add(tgrImage);

            // For account 12 the tracked page name is "PoiVideo12".
            AnalyticsConnect.Track_App_Page("PoiVideo" + item.AccountId.ToString()); //TRACK
        }

        /// <summary>
        /// Shows the state after the toggle: fav_1 when the id is added, fav_0 when it is removed.
        /// </summary>
        async public void saveFavorites(string poiID)
        {
            var favorites = new List<string>();
            var cappStorage = new EllevexStorage();
            Task.Run(async () =>
            {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            bool existeFavorito = false;
            // Preset for the add case and switched back below if the id is already stored.
            FavoriteImg.Source = "fav_1";
            for (int i = 0; i < favorites.Count; i++)
            {
                var dato = favorites[i];
                if (dato.Equals(poiID))
                {
                    existeFavorito = true;
                    FavoriteImg.Source = "fav_0";
                    break;
                }
            }

            if (existeFavorito)
            {
                cappStorage.deleteFavorite(poiID, false);
            }
            else
            {
                // Appends to the list just read, and the whole list is written back.
                favorites.Add(poiID);

                await cappStorage.writeFavorite(favorites);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Caches the last allocated size in the fields.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;
            }

            // Checked on every allocation, so rotating the device re-evaluates it; any orientation
            // other than portrait hides the header.
            if (_deviceOrientationSvc.GetOrientation() == DeviceOrientations.Portrait)
            {
                PremiumLayout.IsVisible = true;
            }
            else
            {
                PremiumLayout.IsVisible = false;
            }
        }
    }
}
