/*
 * Builds a POI's details tab in a scroll view: a header from PoiHelpClass that carries the
 * favourite heart, the address, a button for each non-empty phone, mail and web value that opens
 * it with Device.OpenUri, and the short description. Favourites are a list of POI id strings in
 * EllevexStorage; OnAppearing reads that list to pick the heart image and reports the page to
 * analytics, and a tap on the heart toggles the id through saveFavorites.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellevex.Core.Models;
using Ellevex.Core.POI.PoiHelpClasses;
using Ellevex.Core.Services;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
    /// <summary>
    /// The first tab of a POI: the header with its favourite heart, the address, phone, mail and web
    /// address (each opens on the device when tapped) and the short description.
    /// </summary>
    public class ContentPagePoiDetails : ContentPage
    {
        readonly ElleVex.Content.POI item;
        readonly Image FavoriteImg = new Image();
        readonly Frame FavoriteBtn = new Frame();

        public ContentPagePoiDetails(ElleVex.Content.POI _item, ComplexPoi p)
        {
            item = _item;
            Title = "Details";

            var premiumLayout = new StackLayout { BackgroundColor = Color.FromHex(Config.Get.PrimaryColor) };
            premiumLayout.Children.Add(new PoiHelpClass().PoiHeader(FavoriteImg, FavoriteBtn, p));
            if (item.Level >= 50)
                premiumLayout.Padding = new Thickness(5, 0, 0, 0);

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => saveFavorites(item.Id.ToString());
            FavoriteBtn.GestureRecognizers.Add(tap);

            var layout = new StackLayout { Children = { premiumLayout, new Label { Text = p.CompleteAdress, Margin = 10 } } };
            // Spaces are removed for the dial address, so "0711 123" becomes "tel:0711123"; a null
            // Phone still yields "tel:", but AddLink then adds no button.
            AddLink(layout, p.Phone, "tel:" + p.Phone?.Replace(" ", string.Empty));
            AddLink(layout, p.Email, "mailto:" + p.Email);
            AddLink(layout, p.Url, p.Url != null && p.Url.Contains("://") ? p.Url : "http://" + p.Url);
            layout.Children.Add(new Label { Text = p.ShortDescription, Margin = 10 });
            Content = new ScrollView { Content = layout };
        }

        static void AddLink(StackLayout layout, string text, string address)
        {
            if (!string.IsNullOrEmpty(text))
                layout.Children.Add(new Button { Text = text, Command = new Command(() => Device.OpenUri(new Uri(address))) });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FavoriteImg.Source = readFavorites().Contains(item.Id.ToString()) ? "fav_1" : "fav_0";
            AnalyticsConnect.Track_App_Page("Poi" + item.AccountId);
        }

        static List<string> readFavorites()
        {
            var favorites = new List<string>();
            // Runs the async read on the thread pool and blocks until it ends, so the list is
            // filled before it is returned.
            Task.Run(async () => favorites = await new EllevexStorage().readFavorite()).Wait();
            return favorites;
        }

        /// <summary>Removes a stored id, or adds it, and shows the heart for the new state.</summary>
        public async void saveFavorites(string poiID)
        {
            var favorites = readFavorites();
            var storage = new EllevexStorage();
            // The heart image changes before the storage call finishes; a new id is appended and
            // the whole list is written back.
            if (favorites.Contains(poiID))
            {
                FavoriteImg.Source = "fav_0";
                storage.deleteFavorite(poiID, false);
            }
            else
            {
                FavoriteImg.Source = "fav_1";
                favorites.Add(poiID);
                await storage.writeFavorite(favorites);
            }
        }
    }
}
