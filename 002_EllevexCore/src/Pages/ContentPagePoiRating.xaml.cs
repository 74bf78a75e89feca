/*
 * Shows the rating page for a point of interest with the same header and favorite toggle as the
 * panorama page, without the panorama link or orientation handling. The constructor builds the
 * header and keeps the favorite image and frame it passes in. On each appearance the icon is set
 * from the stored favorite ids and the tap is bound to saveFavorites, which removes the id if it
 * is stored, or else appends it, sends the list to the client and writes it back.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;

using ElleVex.Content;

using Ellevex.Core.Models;
using Ellevex.Core.HelpClasses;
using Ellevex.Core.Services;
using Ellevex.Core.POI;
using Ellevex.Core.POI.PoiHelpClasses;


using Ellevex.Core;
using Image = Xamarin.Forms.Image;
namespace Ellevex.Core.Pages
{
    public partial class ContentPagePoiRating : ContentPage
    {
        ElleVex.Content.POI item;
        Image FavoriteImg;
        Frame FavoriteBtn;

		public ContentPagePoiRating ( ComplexPoi _cp, ElleVex.Content.POI _item )
		{
            item = _item;

			InitializeComponent ();

            PoiHelpClass helpClass = new PoiHelpClass();
            FavoriteImg = new Xamarin.Forms.Image();
            FavoriteBtn = new Xamarin.Forms.Frame();

            // The header is built around FavoriteImg and FavoriteBtn, so later changes to their
            // icon and gestures show up in it.
            PremiumLayout.Children.Add(helpClass.PoiHeader(FavoriteImg, FavoriteBtn, _cp));
            PremiumLayout.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);

            // A Level of 50 or more gives the header a 5-unit left padding.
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

            // Defaults to "fav_0" and switches to "fav_1" only when a stored id equals the POI's
            // Id as a string; with no stored ids the icon stays "fav_0".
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
            // Clearing before adding leaves exactly one tap handler, even after the page appears
            // many times.
            FavoriteBtn.GestureRecognizers.Clear();
            FavoriteBtn.GestureRecognizers.Add(tapGestureRecognizerSave);

            // For example, an AccountId of 3 is tracked as "PoiRating3".
            AnalyticsConnect.Track_App_Page("PoiRating" + item.AccountId);
        }

        /// <summary>
        /// Toggles poiID: if it is stored, the icon becomes "fav_0" and the id is deleted.
        /// Otherwise the icon stays "fav_1", and the id is appended, sent to the client with the
        /// first region's id and written to storage.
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
                // The client receives the whole list, new id included, before storage is updated.
                await ellevexClient.GetFavoritesPois(favorites, Config.Get.Regions[0].Id.ToString());
                await cappStorage.writeFavorite(favorites);
            }
        }
    }
}
