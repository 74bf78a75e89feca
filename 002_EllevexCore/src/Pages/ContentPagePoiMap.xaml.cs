/*
 * Shows one point of interest on a custom map, with a header button that toggles it as a favorite.
 * The constructor builds the header, sizes the layout, fetches the pin thumbnail and builds a
 * one-pin map. The callout offers a route through the platform's map app. OnAppearing sets the
 * favorite image from stored favorites, wires the tap to saveFavorites and attaches the map, while
 * OnDisappearing detaches it again. saveFavorites re-reads the stored list and either deletes the
 * id or appends and stores it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElleVex.Content;
using Ellevex.Core.Models;
using Ellevex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Image = Xamarin.Forms.Image;

namespace Ellevex.Core.Pages
{
    public partial class ContentPagePoiMap : ContentPage
    {
        /// <summary>
        /// The content item whose Level, Thumbnail, Id and AccountId drive the header padding, pin
        /// thumbnail, favorite state and tracking name.
        /// </summary>
        ElleVex.Content.POI item;
        /// <summary>
        /// Built once in the constructor, then added to Stack on every appearing and removed on
        /// every disappearing.
        /// </summary>
        Customs.MyMap mapView;
        Image FavoriteImg;
        Frame FavoriteBtn;

        public ContentPagePoiMap(ComplexPoi p, ElleVex.Content.POI _item)
        {
            this.item = _item;
            InitializeComponent();

            //HEADER
            POI.PoiHelpClasses.PoiHelpClass help = new POI.PoiHelpClasses.PoiHelpClass();
            // Created here and handed to PoiHeader so the page keeps references for swapping the
            // image and attaching the tap handler later.
            FavoriteImg = new Image();
            FavoriteBtn = new Frame();
            PremiumLayout.Children.Add(help.PoiHeader(FavoriteImg, FavoriteBtn, p));
            PremiumLayout.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);

            // Items with Level 50 or higher get a left padding of 5.
            if (item.Level >= 50)
            {
                PremiumLayout.Padding = new Thickness(5, 0, 0, 0);
            }

            // Fills the screen below the header with a 20 margin, e.g. screen 800 and header 100
            // give 680.
            Stack.HeightRequest = App.ScreenHeight - PremiumLayout.Height - 20;

            // adding map

            Position pos = new Position(p.Address.Latitude, p.Address.Longitude);

            // Both stay null when the thumbnail URL contains "/png", so that pin gets no
            // thumbnail.
            String thumbUrl = null;
            String ThumbImageSource = null;

            EllevexStorage st = new EllevexStorage();
            
            if ((!item.Thumbnail.Url.Contains("/png")))
            {
                try
                {
                    // Blocks until the stored data arrives; any failure, wrapped by Wait, lands in
                    // the catch below.
                    Task.Run(async () => ThumbImageSource = await st.GetData(item.Thumbnail.Url)).Wait();
                    thumbUrl = item.Thumbnail.Url;
                }
                catch (Exception)
                {
                    ThumbImageSource = null;
                    // Falls back to the bundled dummy image name with no thumbnail data.
                    thumbUrl = "ico_dummy_map.png";
                }
            }

            mapView = new Customs.MyMap
            {
                MapCenter = new Position(p.Address.Latitude, p.Address.Longitude),
                CustomPins = new List<TK.CustomMap.TKCustomMapPin>
                {
                    new TK.CustomMap.TKCustomMapPin
                    {
                        Image = "ico_pin.png",
                        Title = p.Title,
                        Thumb = ThumbImageSource,
                        ThumbUrl = thumbUrl,
                        Subtitle = p.CompleteAdress,
                        Position = pos,
                        ShowCallout = true,
                        PoiId = p.Id
                    },
                }
            };

            // The selected pin's Subtitle, the address, is escaped into the route query.
            mapView.CalloutClickedCommand = new Command(async () =>
             {
                 var pin = mapView.SelectedPin.Subtitle;
                 var title = mapView.SelectedPin.Title;
                 var id = mapView.SelectedPin.PoiId;
                 // Returns null or the cancel text when dismissed; only the route option opens a
                 // map.
                 var action = await DisplayActionSheet("Bitte wählen Sie...", "Abbrechen", null, "Route berechnen");
                 if (action != null)
                 {
                     if (action == "Route berechnen")
                     {
                         // Platforms other than iOS and Android do nothing.
                         switch (Device.OS)
                         {
                             case TargetPlatform.iOS:
                                 Device.OpenUri(new Uri(String.Format("http://maps.apple.com/?q={0}", Uri.EscapeDataString(pin))));
                                 break;
                             case TargetPlatform.Android:
                                 Device.OpenUri(new Uri(String.Format("geo:0,0?q={0}", Uri.EscapeDataString(pin))));
                                 break;
                         }
                     }
                 }
             });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removing the map here lets OnAppearing add it again without a second copy in Stack.
            Stack.Children.Clear();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var favorites = new List<string>();
            EllevexStorage cappStorage = new EllevexStorage();
            // Favorites are id strings, so the match below compares against item.Id as a string.
            Task.Run(async () => favorites = await cappStorage.readFavorite()).Wait();
            // Bild anspassen
            FavoriteImg.Source = "fav_0";
            // Starts from the unmarked image and switches to fav_1 on the first matching id.
            for (int i = 0; i < favorites.Count; i++)
            {
                String favItem = favorites[i];
                if (favItem.Equals(item.Id.ToString()))
                {
                    FavoriteImg.Source = "fav_1";
                    break;
                }
            }
            // event für Favoriten btn
            var gesturerecognizer = new TapGestureRecognizer();
            gesturerecognizer.Tapped += (s, e) => { saveFavorites(item.Id.ToString()); };
            // Clearing first keeps repeated appearings from stacking handlers, which would toggle
            // the favorite several times per tap.
            FavoriteBtn.GestureRecognizers.Clear();
            FavoriteBtn.GestureRecognizers.Add(gesturerecognizer);
            Stack.Children.Add(mapView);
            AnalyticsConnect.Track_App_Page("PoiMap" + item.AccountId);
        }

        public async void saveFavorites(string poiID)
        {
            bool deleteFav = false;
            List<string> favorites = new List<string>();
            EllevexStorage cappStorage = new EllevexStorage();

            Task.Run(async () => favorites = await cappStorage.readFavorite()).Wait();
            EllevexClient cappClient = new EllevexClient();

            // Prüfen ob Favorit bereits vorhanden
            deleteFav = false;
            // Assumes an add, and flips back to fav_0 if the id is already stored.
            FavoriteImg.Source = "fav_1";
            for (int i = 0; i < favorites.Count; i++)
            {
                String item = favorites[i];
                if (item.Equals(poiID))
                {
                    deleteFav = true;
                    // img anpassen
                    FavoriteImg.Source = "fav_0";
                    break;
                }
            }


            // A found id is deleted; otherwise it is appended, favorite POIs are requested for the
            // first configured region, which must exist, and the list is written back.
            if (deleteFav == true)
            {
                // löschen
                cappStorage.deleteFavorite(poiID, false);
            }
            else
            {
                // new fav
                favorites.Add(poiID);
                await cappClient.GetFavoritesPois(favorites, Config.Get.Regions[0].Id.ToString());
                await cappStorage.writeFavorite(favorites);
            }
        }
    }
}
