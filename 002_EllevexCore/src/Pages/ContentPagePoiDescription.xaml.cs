/*
 * Builds a detail page for one point of interest and keeps its favorite toggle in step with local
 * storage. The constructor fills the layout once: a header from PoiHelpClass that holds the
 * favorite image and button, four social icons, the detail icons from setDetailsIcons, an open or
 * closed status, and the opening hours. OnAppearing runs each time the page is shown. It reads the
 * stored favorites, sets the favorite image and attaches a tap that calls saveFavorites. The item,
 * FavoriteImg and FavoriteBtn fields link these steps, so all three are set in the constructor
 * before the page appears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElleVex.Content;
using Ellevex.Core.Customs;
using Ellevex.Core.Models;
using Xamarin.Forms;
using Ellevex.Core.Services;
using Image = Xamarin.Forms.Image;
using Ellevex.Core.POI.PoiHelpClasses;


namespace Ellevex.Core.Pages {
    public partial class ContentPagePoiDescription : ContentPage {
        /// <summary>
        /// Holds the constructor's _item, which setDetailsIcons, OnAppearing and saveFavorites
        /// read.
        /// </summary>
        ElleVex.Content.POI item;

        /// <summary>
        /// Created empty in the constructor and handed to PoiHeader, which places it in the header;
        /// later code changes it only through this reference.
        /// </summary>
        Image FavoriteImg;
        Frame FavoriteBtn;

        public ContentPagePoiDescription(ComplexPoi _item, ElleVex.Content.POI poi) {
            InitializeComponent();

            var Authent = new PoiHelpClass();

            FavoriteImg = new Image();
            FavoriteBtn = new Frame();

            // FavoriteImg and FavoriteBtn have to exist before this call, because the header keeps
            // them as its own children.
            PremiumLayout.Children.Add (Authent.PoiHeader (FavoriteImg, FavoriteBtn, _item));
            PremiumLayout.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);

            // Must be set before the social loop and setDetailsIcons below, since both read item.
            item = _item;


            // Each of the four icons starts with its unselected image and stays on screen even
            // when the point has no link for that network.
            Image facebook = new Image() {
                Source = "fb_unsel.png",
            };
            SocialMedias.Children.Add (facebook);

            Image twitter = new Image() {
                Source  = "twitter_unsel",
            };
            SocialMedias.Children.Add (twitter);

            Image google = new Image() {
                Source = "google_unsel",
            };
            SocialMedias.Children.Add (google);

            Image youtube = new Image() {
                Source = "youtube_unsel",
            };
            SocialMedias.Children.Add (youtube);


            // A social entry changes an icon only when its Type is exactly "Facebook", "Twitter",
            // "Google" or "Youtube"; any other spelling is skipped. The entry switches its icon to
            // the selected image and adds a tap that opens its Url. Each lambda captures its own
            // socMedia, so every tap opens the Url of the entry that added it.
            foreach (SocialMedia socMedia in item.SocialMedia) {

                var tapGestureRecognizer = new TapGestureRecognizer ();

                switch (socMedia.Type) {

                    case "Facebook":
                        facebook.Source = "fb_sel";

                        tapGestureRecognizer.Tapped += (s, e) => {
                            Device.OpenUri (new Uri (socMedia.Url));
                        };

                        facebook.GestureRecognizers.Add (tapGestureRecognizer);
                        SocialMedias.Children.Add (facebook);

                        break;
                    case "Twitter":
                        twitter.Source = "twitter_sel";

                        tapGestureRecognizer.Tapped += (s, e) => {
                            Device.OpenUri (new Uri (socMedia.Url));
                        };

                        twitter.GestureRecognizers.Add (tapGestureRecognizer);
                        SocialMedias.Children.Add (twitter);

                        break;
                    case "Google":
                        google.Source = "google_sel";

                        tapGestureRecognizer.Tapped += (s, e) => {
                            Device.OpenUri (new Uri (socMedia.Url));
                        };

                        google.GestureRecognizers.Add (tapGestureRecognizer);
                        SocialMedias.Children.Add (google);

                        break;
                    case "Youtube":
                        youtube.Source = "youtube_sel";

                        tapGestureRecognizer.Tapped += (s, e) => {
                            Device.OpenUri (new Uri (socMedia.Url));
                        };

                        youtube.GestureRecognizers.Add (tapGestureRecognizer);
                        SocialMedias.Children.Add (youtube);

                        break;
                }
            }

            // The whole details section is hidden when POIDetails is null, and setDetailsIcons is
            // then never called.
            if (item.POIDetails!=null) {
                DetailsLayout.IsVisible = true;

                var detailIconsHack = setDetailsIcons ();
                DetailsIcons.Children.Add (detailIconsHack);
            } else {
                DetailsLayout.IsVisible = false;
            }

            // The status text is lime by default and is set to red only in the closed branch
            // below.
            var IsOpen = new Label{ 
                FontSize = Device.GetNamedSize (NamedSize.Micro, typeof(Label)), 
                TextColor = Color.Lime, };
            
            var imageOpen = new Image{HeightRequest = 10}; 

            // Status text appears only when HoursWorkOriginal is present and IsOpen is true or
            // false. When IsOpen is null, or the hours are missing, the label stays empty and the
            // image is disabled without a source.
            if (item.HoursWorkOriginal != null) {

                if (item.IsOpen == true) {

                    IsOpen.Text = "Jetzt geöffnet";
                    imageOpen.Source = "ico_isOpen";

                } else if (item.IsOpen == false) {

                    IsOpen.TextColor = Color.Red;
                    IsOpen.Text = "Geschlossen";
                    imageOpen.Source = "ico_isClose";

                } else if (item.IsOpen == null) {

                    imageOpen.IsEnabled = false;

                }
            } else {

                imageOpen.IsEnabled = false;

            }

            HoursWorkStack.Children.Add (imageOpen);
            HoursWorkStack.Children.Add (IsOpen);

            // iOS always adds an HtmlLabel from WebViewHtmlHoursWork.Html. Android adds a WebView
            // only when HoursWork has text.
            if (Device.OS == TargetPlatform.iOS) {
                var webView = new HtmlLabel () {
                    Text = _item.WebViewHtmlHoursWork.Html,
                };

                HoursWorkStackHtml.Children.Add (webView);

              } else if (Device.OS == TargetPlatform.Android && !string.IsNullOrEmpty(_item.HoursWork)) {

                // Example: with ScreenHeight 800, a header of 100, social icons of 40 and details
                // of 60, the WebView requests 800 - (100 + 40 + 60 + 300) = 300.
                var photoHeight = App.ScreenHeight - (PremiumLayout.Height + SocialMedias.Height + DetailsLayout.Height + 300);


 

                var webView = new WebView () {
                    Source = _item.WebViewHtmlHoursWork,
                    HeightRequest = photoHeight
                };

                HoursWorkStackHtml.Children.Add (webView);
            }

            // With no hours text, a gray notice is shown. On iOS it sits below the HtmlLabel added
            // above.
            if (string.IsNullOrEmpty(_item.HoursWork)) {
                var label = new Label();
                label.HorizontalOptions = LayoutOptions.Start;
                label.VerticalOptions = LayoutOptions.Start;
                label.FontSize = 16;
                label.TextColor = Color.Gray;
                label.Text = @"Die Geschäfts- oder Öffnungszeiten wurden vom Inhaber nicht hinterlegt.";

                HoursWorkStackHtml.Children.Add (label);
            }
        }

        protected override void OnAppearing () {
            base.OnAppearing ();

            ComplexPoi _item = (ComplexPoi)BindingContext;

            // Points with Level 50 or higher get a left padding of 5 on the header.
            if (item.Level >= 50) {
                PremiumLayout.Padding = new Thickness (5, 0, 0, 0);
            }

            var favorites = new List<string>();

            var cappStorage = new EllevexStorage ();

            // Blocks until the stored favorites list is read, so the loop below sees the full
            // list.
            Task.Run(async () => {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            
            // The image is reset first and becomes "fav_1" only when some stored entry equals
            // item.Id as a string. An empty list leaves "fav_0".
            FavoriteImg.Source = "fav_0";

            for (int i = 0; i < favorites.Count; i++) {
                var favorite = favorites[i];

                if (favorite.Equals(item.Id.ToString())) {
                    FavoriteImg.Source = "fav_1";
                    break;
                }
            }

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {

                saveFavorites(item.Id.ToString());

            };

            // Clearing first keeps exactly one tap handler on the button, even though OnAppearing
            // runs again each time the page returns.
            FavoriteBtn.GestureRecognizers.Clear();
            FavoriteBtn.GestureRecognizers.Add(tapGestureRecognizer);

            double heigthHours = App.ScreenHeight / 2.5;

            // The page name joins the prefix and AccountId, so AccountId 42 is tracked as
            // "PoiDetails42".
            AnalyticsConnect.Track_App_Page ("PoiDetails" + item.AccountId);
        }


        /// <summary>
        /// Toggles poiID in the stored favorites. It rereads the list and assumes the point will be
        /// added, showing "fav_1". If the id is found, it shows "fav_0" and deletes the entry.
        /// Otherwise it appends the id, sends the whole list with the first configured region's Id,
        /// then writes the list back.
        /// </summary>
        public async void saveFavorites(String poiID) {

            bool delete = false;

            var elleVexClient = new EllevexClient ();
            var favorites = new List<string>();

            var cappStorage = new EllevexStorage ();

            Task.Run(async () => {
                favorites = await cappStorage.readFavorite();
            }).Wait();

            FavoriteImg.Source = "fav_1";

            for (int i = 0; i < favorites.Count; i++) {
                var favorite = favorites[i];

                if (favorite.Equals(poiID)) {
                    delete = true;
                    FavoriteImg.Source = "fav_0";
                    break;
                }
            }

            // Deletion is passed false as its second argument; the add branch instead rewrites the
            // complete list.
            if (delete)
                cappStorage.deleteFavorite(poiID, false);
            else {
                favorites.Add(poiID);
                var res = await elleVexClient.GetFavoritesPois(favorites, Config.Get.Regions[0].Id.ToString());

                await cappStorage.writeFavorite(favorites);
            }
        }


        /// <summary>
        /// Returns a horizontal stack of at most two vertical columns, each row being a colored
        /// icon frame beside its title.
        /// </summary>
        public StackLayout setDetailsIcons() {

            var IconStack = new StackLayout();

            var IconRow1 = new StackLayout();
            var IconRow2 = new StackLayout();

            IconRow1.Orientation = StackOrientation.Vertical;
            IconRow1.Spacing = 3;

            IconRow2.Orientation = StackOrientation.Vertical;
            IconRow2.Spacing = 3;

            IconStack.Orientation = StackOrientation.Horizontal;
            IconStack.HorizontalOptions = LayoutOptions.Start;
            IconStack.VerticalOptions = LayoutOptions.EndAndExpand;
            IconStack.Spacing = 10;
            IconStack.Padding = new Thickness (0, 0, 0, 5);

            var Index = -1;
            bool bool2 = false;

            foreach (POIDetail Detail in item.POIDetails) {

                var DetailElementStack = new StackLayout();

                Frame DetailFrame = new Frame();
                Image DetailIcon = new Image();
                Label DetailText = new Label();

                DetailText.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
                DetailText.VerticalOptions = LayoutOptions.Center;

                DetailElementStack.Orientation = StackOrientation.Horizontal;
                DetailElementStack.VerticalOptions = LayoutOptions.Start;
                DetailElementStack.HorizontalOptions = LayoutOptions.StartAndExpand;
                DetailElementStack.Spacing = 5;

                DetailFrame.BackgroundColor = Color.FromHex(Config.Get.PrimaryColor);
                DetailFrame.HasShadow = false;
                DetailFrame.WidthRequest = 22;
                DetailFrame.VerticalOptions = LayoutOptions.StartAndExpand;
                DetailFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;
                DetailFrame.Padding = new Thickness (2, 2, 2, 2);


                DetailIcon.VerticalOptions = LayoutOptions.FillAndExpand;
                DetailIcon.HorizontalOptions = LayoutOptions.FillAndExpand;
                DetailIcon.HeightRequest = 20;


                // Image names use underscores where the detail's IconName has hyphens, so "wi-fi"
                // loads "wi_fi".
                DetailIcon.Source = Detail.IconName.Replace("-", "_");
                DetailFrame.Content = DetailIcon;

                DetailText.Text = Detail.Title;


                DetailElementStack.Children.Add (DetailFrame);
                DetailElementStack.Children.Add (DetailText);

                // Index starts at -1 and is raised after each placement. Column one therefore
                // takes positions while position - 1 is below Count / 2, and only when there are
                // more than seven details. Example: with 10 details, positions 0 to 5 go to column
                // one and 6 to 9 go to column two. With seven or fewer, every detail goes to
                // column two and column one stays empty.
                if (Index < item.POIDetails.Count / 2 && item.POIDetails.Count > 7) {
                    IconRow1.Children.Add (DetailElementStack);
                } else {
                    
                    IconRow2.Children.Add (DetailElementStack);
                    bool2 = true;
                }
                Index++;
            }

            // bool2 stays false only when POIDetails is empty, because both cases in the note
            // above put at least one detail in column two.
            if (bool2) {
                IconStack.Children.Add (IconRow1);
                IconStack.Children.Add (IconRow2);
            } else {
                IconStack.Children.Add (IconRow1);
            }
   
            return IconStack;
        }
    }
}
