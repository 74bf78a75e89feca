/*
 * Shows a point-of-interest page with a shared header, a favorite toggle, an optional tappable
 * Google panorama link and a layout that changes with orientation. The constructor builds the
 * header from the given complex POI but keeps the favorite image and frame it passes in, so later
 * methods can change the icon and attach the tap. Each time the page appears, the stored favorite
 * ids set the icon and a tap handler is bound to saveFavorites, which toggles the id in storage.
 * Size changes stretch the web view to the page height and hide the header outside portrait.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ElleVex.Content;

using Ellevex.Core.Models;
using Ellevex.Core.Services;
using Ellevex.Core.POI;
using Ellevex.Core.POI.PoiHelpClasses;

using Xamarin.Forms.Maps;

using Ellevex.Core;
using Image = Xamarin.Forms.Image;
using DeviceOrientation.Forms.Plugin.Abstractions;
namespace Ellevex.Core.Pages
{
    public partial class ContentPagePoiPano : ContentPage
    {
        /// <summary>
        /// The POI shown by this page; its Id drives the favorite lookup and its PanoUrl drives the
        /// panorama branch.
        /// </summary>
        ElleVex.Content.POI item;
        Image FavoriteImg;
        Frame FavoriteBtn;

        /// <summary>
        /// Set in the constructor and read on every size allocation, so it must be resolved before
        /// the first layout pass.
        /// </summary>
        IDeviceOrientation _deviceOrientationSvc;
        double width, height;

        public ContentPagePoiPano (ComplexPoi _cp, ElleVex.Content.POI _item)
		{
            item = _item;

            InitializeComponent();

            PoiHelpClass helpClass = new PoiHelpClass();
            FavoriteImg = new Xamarin.Forms.Image();
            FavoriteBtn = new Xamarin.Forms.Frame();

            // PoiHeader receives the image and frame created just above, so the header shows these
            // same instances and setting FavoriteImg.Source later changes the header's icon.
            PremiumLayout.Children.Add(helpClass.PoiHeader(FavoriteImg, FavoriteBtn, _cp));

            BackgroundColor = Color.Black;

            //look for item history pano url
            if (item.PanoUrl != null && item.PanoUrl.Contains("google"))
            {

                EllevexStorage st = new EllevexStorage();
                // The background image is fetched off the main thread and set there once it has
                // arrived, so the page does not wait for the network.
                Task.Run(async () =>
                {
                    var bg_imgSource = await st.GetData("http://api.sample-host.example/api/Image/" + Config.Get.JumbotronId);
                    Device.BeginInvokeOnMainThread(() => BackgroundImage = bg_imgSource);
                });

                // Inside this branch PanoUrl is non-null and contains "google", so the web view is
                // hidden and the icon below takes its place.
                if (!string.IsNullOrEmpty(item.PanoUrl))
                {
                    PanoWebView.IsVisible = false;
                }
                var imgPanoImg = new Image
                {
                    Source = "ico_google_pano_360.png",
                    HeightRequest = 200,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    
                };
                var tapImgEvntRcognzer = new TapGestureRecognizer();
                tapImgEvntRcognzer.Tapped += (s, e) => {
                    // The tap opens the panorama URL through the platform rather than inside this
                    // page.
                    Device.OpenUri(new System.Uri(item.PanoUrl));
                };
                imgPanoImg.GestureRecognizers.Add(tapImgEvntRcognzer);

                _StackLayout.Children.Add(imgPanoImg);
            }

            //Orientation checking
            _deviceOrientationSvc = DependencyService.Get<IDeviceOrientation>();
            PremiumLayout.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);

            // POIs with a Level of 50 or more get a 5-unit left padding on the header; lower
            // levels keep the default.
            if (item.Level >= 50)
            {
                PremiumLayout.Padding = new Thickness(5, 0, 0, 0);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            //Saved favorites
            List<string> favorites = new List<string>();
            EllevexStorage cappStorage = new EllevexStorage();
            Task.Run(async () =>
            {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            // The icon starts as not-favorite and switches only on an exact string match with the
            // POI's Id; an empty stored list leaves it at "fav_0".
            FavoriteImg.Source = "fav_0";
            for (int i = 0; i < favorites.Count; i++)
            {
                string Id = favorites[i];
                if (Id.Equals(item.Id.ToString()))
                {
                    FavoriteImg.Source = "fav_1";
                    break;
                }
            }

            var tapGestureRecognizerSave = new TapGestureRecognizer();
            tapGestureRecognizerSave.Tapped += (s, e) => { this.saveFavorites(item.Id.ToString()); };
            // Clearing first keeps one handler per appearance; otherwise each return to the page
            // would add another, and one tap would toggle the favorite several times.
            FavoriteBtn.GestureRecognizers.Clear();
            FavoriteBtn.GestureRecognizers.Add(tapGestureRecognizerSave);

            // The tracked page name is the prefix joined to the account id, e.g. an AccountId of 3
            // gives "PoiPano3".
            AnalyticsConnect.Track_App_Page("PoiPano" + item.AccountId);
        }


        /// <summary>
        /// Toggles poiID in the stored favorites. With a stored list ["12","40"], poiID "40" is
        /// found, the icon becomes "fav_0" and "40" is deleted. With poiID "7" it is not found, the
        /// icon stays "fav_1", the list becomes ["12","40","7"], is passed to the client with the
        /// first region's id, and is written back.
        /// </summary>
        public async void saveFavorites(string poiID)
        {
            EllevexClient ellevexClient = new EllevexClient();

            bool toRemove = false;
            
            //Get favorites from storage
            List<string> favorites = new List<string>();
            EllevexStorage cappStorage = new EllevexStorage();
            Task.Run(async () =>
            {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            toRemove = false;
            // The icon is set to favorite first and only flipped back if the id turns out to be
            // stored already.
            FavoriteImg.Source = "fav_1";
            for (int i = 0; i < favorites.Count; i++)
            {
                string Id = favorites[i];
                if (Id.Equals(poiID))
                {
                    toRemove = true;
                    FavoriteImg.Source = "fav_0";
                    break;
                }
            }

            //Delets the favorite
            if (toRemove)
            {
                cappStorage.deleteFavorite(poiID, false);
            }
            //Adds the new favorite
            else
            {
                favorites.Add(poiID);
                await ellevexClient.GetFavoritesPois(favorites, Config.Get.Regions[0].Id.ToString());
                await cappStorage.writeFavorite(favorites);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width != this.width || height != this.height)
            {
                // The web view takes the full allocated height whenever the size differs from the
                // width and height fields.
                PanoWebView.HeightRequest = height;
            }

            // The header is shown only in portrait; any other reported orientation hides it.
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
