/*
 * Shows points of interest on a map and lets the user route to one or open its detail tabs. Each
 * constructor stores the entry mode and coordinates, checks that the server can be reached, and
 * then builds a map into mapViewTmp through setUpCustomMap. OnAppearing adds that map to the stack
 * layout, rebuilding it first in the "Favoriten" mode. OnDisappearing clears the layout in most
 * modes. setUpCustomMap fills the shared list field, centres and zooms the map by mode, and gives
 * each POI a pin whose callout routes to it or calls setTabbedPages; every async call here is
 * blocked on with Task.Run(...).Wait().
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElleVex.Content;
using Ellevex.Core.Customs;
using Ellevex.Core.HelpClasses;
using Ellevex.Core.Models;
using Ellevex.Core.Services;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using TK.CustomMap;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Ellevex.Core.Pages
{
    using POI = ElleVex.Content.POI;

    public partial class ContentPageAroundMe : ContentPage
    {
        /// <summary>
        /// A positive ItemId selects the single-POI mode in setUpCustomMap and makes OnDisappearing
        /// clear the layout; the query constructor leaves it at 0.
        /// </summary>
        public int ItemId;
        /// <summary>
        /// Query picks the mode when ItemId is not positive: "Favoriten" and "Map" have their own
        /// zoom and centre rules, any other non-empty value goes to the server search, and null or
        /// empty gives an empty map.
        /// </summary>
        public string Query;
        public string lat;
        public string lon;

        /// <summary>
        /// Filled by setUpCustomMap and read later by the callout command, so it holds the POIs of
        /// the most recently built map.
        /// </summary>
        private List<POI> list;
        /// <summary>
        /// mapView is the map being built inside setUpCustomMap; mapViewTmp is the finished map
        /// that OnAppearing adds to the layout.
        /// </summary>
        private MyMap mapView;
        private MyMap mapViewTmp;

        // Kontruktor für Einstiegspunch von POI
        public ContentPageAroundMe(int id, string _lat, string _lon)
        {
            ItemId = id;
            lat = _lat;
            lon = _lon;

            InitializeComponent();

            var client = new EllevexClient();
            bool isReachable = false;
            Task.Run(async () => isReachable = await client.IsReachable(3)).Wait();

            // When the server is unreachable, the alert is shown without awaiting and the
            // constructor returns, so mapViewTmp stays null and OnAppearing adds no map.
            if (!isReachable)
            {
                DisplayAlert("Fehlermeldung:", "Eine Verbindung zum Server kann nicht hergestellt werden.", "OK");;
                return;
            }

            // Builds the map during construction so the first OnAppearing has something to add.
            Task.Run(async () => mapViewTmp = await setUpCustomMap()).Wait();
        }

        // Konstruktor für AroundMe (Favoriten, AroundMe)
        public ContentPageAroundMe(string _query, string _lat, string _lon)
        {
            Query = _query;
            lat = _lat;
            lon = _lon;

            InitializeComponent();

            // Distance between the fixed home coordinates and the device position; above 30 or not
            // positive (identical points give 0), the passed coordinates are replaced by the home
            // position.
            double distance = MapGeoUtils.GetDistance(App.ElleVexLatitude, App.ElleVexLongitude, App.Latitude, App.Longitude);
            if (distance > 30.0 || distance <= 0.0)
            {
                //CityError Homeposition festelegen
                lat = Convert.ToString(App.ElleVexLatitude);
                lon = Convert.ToString(App.ElleVexLongitude);
            }

            var client = new EllevexClient();
            bool isReachable = false;
            Task.Run(async () => isReachable = await client.IsReachable(3)).Wait();

            if (!isReachable)
            {
                DisplayAlert("Fehlermeldung:", "Eine Verbindung zum Server kann nicht hergestellt werden.", "OK");;
                return;
            }

            Task.Run(async () => mapViewTmp = await setUpCustomMap()).Wait();
		}

        // Liest die IDs der in den Favoriten gespeicherten POIs
        public List<string> checkFavorits()
        {
            var favorites = new List<string>();
            var cappStorage = new EllevexStorage();
            // Blocks until the stored favourite IDs have been read.
            Task.Run(async () => favorites = await cappStorage.readFavorite()).Wait();

            return favorites;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            List<string> favorites = null;
            var cappStorage = new EllevexStorage();

            // Favourites can change while the page is away, so this mode checks the server again
            // and rebuilds the map on every appearance, replacing the map from the constructor.
            if (Query != null && Query.Equals("Favoriten"))
            {
                Task.Run(async () => favorites = await cappStorage.readFavorite()).Wait();

                var client = new EllevexClient();
                bool isReachable = false;
                Task.Run(async () => isReachable = await client.IsReachable(3)).Wait();

                if (!isReachable)
                {
                    DisplayAlert("Fehlermeldung:", "Eine Verbindung zum Server kann nicht hergestellt werden.", "OK");;
                    return;
                }

                Task.Run(async () => mapViewTmp = await setUpCustomMap()).Wait();
            }

            // mapViewTmp is null when the server was unreachable during construction, and then no
            // map is added.
            if (mapViewTmp != null)
            {
                stack.Children.Add(mapViewTmp);
            }

            // Only warns when location services are off; the map is still shown.
            IGeolocator geolocator = CrossGeolocator.Current;
            if (!geolocator.IsGeolocationEnabled)
            {
                DisplayAlert("Warnung", "Um die Funktion (Location Based Services) nutzen zu können, müssen Sie die Ortungsdienste in den Einstellungen Ihres Mobilfunkgerätes aktivieren.", "OK");
            }

            AnalyticsConnect.Track_App_Page("AroundMe");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            //HACK: searches for memory intensive items that do not get released and remove these from the content area
            if (ItemId > 0)
            {
                // In detail mode the map is removed when the page goes away.
                stack.Children.Clear();
            }

            else if (!string.IsNullOrEmpty(Query))
            {
                // Map and AroundMe keep their map across navigation; every other query,
                // "Favoriten" included, drops it, and "Favoriten" gets a new one on the next
                // OnAppearing.
                switch (Query)
                {
                    case "Map":
                        break;
                    case "AroundMe":
                        break;
                    default:
                        stack.Children.Clear();
                        break;
                }
            }
        }


        private async Task<MyMap> setUpCustomMap()
        {
            // The language value comes from the first configured region, so at least one region
            // must exist.
            string lang = (Models.Config.Get.Regions[0].Id).ToString();
            var client = new EllevexClient();
            List<string> favItemIds = checkFavorits();

            int zoom = 17;
            // The span in degrees halves with each zoom step: 360 / 2^17 ≈ 0.00275 for a single
            // POI and for plain searches, 360 / 2^12 ≈ 0.088 for favourites, and 360 / 2^16 ≈
            // 0.0055 for Map.
            double zoomdegreeSpan = 360 / Math.Pow(2, zoom);

            if (ItemId > 0) // Einstiegspunkt Detailansicht
            {
                list = await client.GetPois(ItemId);
            }
            else
            {
                if (!string.IsNullOrEmpty(Query))
                {
                    switch (Query)
                    {
                        case "Favoriten":
                            list = await client.GetFavoritesPois(favItemIds, lang);
                            zoom = 12;
                            zoomdegreeSpan = 360 / Math.Pow(2, zoom);
                            // With no favourites, or none that the server returns, the map
                            // centres on the user's own position. Otherwise it centres on the
                            // first returned POI.
                            if (favItemIds.Count == 0 || list.Count == 0)
                            {
                                lat = App.Latitude.ToString();
                                lon = App.Longitude.ToString();
                            }
                            else
                            {
                                lat = list[0].Address.Latitude.ToString();
                                lon = list[0].Address.Longitude.ToString();
                            }
                            break;
                        case "Map":
                            zoom = 16;
                            zoomdegreeSpan = 360 / Math.Pow(2, zoom);
                            // Map and search modes centre on the constructor's coordinates, or on
                            // the home position if the distance check replaced them.
                            list = await client.GetPois(Query, lat, lon);
                            break;
                        default:
                            list = await client.GetPois(Query, lat, lon);
                            break;
                    }
                }
                else
                {
                    // Without a POI id or a query, the map has no pins but is still centred on
                    // lat/lon.
                    list = new List<POI>();
                }
            }

            mapView = new MyMap { MapCenter = new Position(Convert.ToDouble(lat), Convert.ToDouble(lon)) };
            // A square region of zoomdegreeSpan degrees around the centre sets the initial zoom.
            mapView.MoveToRegion(new MapSpan(new Position(Convert.ToDouble(lat), Convert.ToDouble(lon)), zoomdegreeSpan, zoomdegreeSpan));

            var pins = new List<TKCustomMapPin>();

            for (int i = 0; i < list.Count; i++)
            {
                var p = list[i];

                // Null entries from the server get no pin.
                if (p == null)
                    continue;

                var position = new Position(p.Address.Latitude, p.Address.Longitude);

                var pin = new TKCustomMapPin();
                var cappStorage = new EllevexStorage();

                pin.Image = "ico_pin.png";

                // Thumbnails whose URL contains "/png" are skipped, so those pins show only the
                // default pin image; the others are fetched with one blocking call per pin.
                if (!p.Thumbnail.Url.Contains("/png"))
                {
                    Task.Run(async () => pin.Thumb = (ImageSource)await cappStorage.GetData(p.Thumbnail.Url)).Wait();
                    pin.ThumbUrl = p.Thumbnail.Url;
                }

                pin.Title = p.Title;
                pin.Subtitle = p.Address.Street + ", " + p.Address.ZipCode + " " + p.Address.City;
                pin.Position = position;
                pin.ShowCallout = true;
                pin.PoiId = p.Id;

                pins.Add(pin);

                // CustomPins and the callout command are set again on every iteration with the
                // same growing list, so after the loop they cover all pins; an empty list leaves
                // both unset.
                mapView.CustomPins = pins;

                mapView.CalloutClickedCommand = new Command(async () =>
                    {
                        // The command reads the selected pin at click time, so one command serves
                        // every pin.
                        string pinAddress = mapView.SelectedPin.Subtitle;
                        string pinTitle = mapView.SelectedPin.Title;
                        int pinId = mapView.SelectedPin.PoiId;

                        var action = await DisplayActionSheet("Bitte wählen Sie...",
                            "Abbrechen", null, "Route berechnen", "Zum Eintrag");

                        if (action != null)
                        {
                            switch (action)
                            {
                                case "Route berechnen":

                                    // Only iOS and Android open a route target. Apple Maps gets
                                    // the address as its query, and Android gets a geo URI at 0,0
                                    // with the address as q, so the map app searches for it. On
                                    // other platforms nothing happens.
                                    switch (Device.OS)
                                    {
                                        case TargetPlatform.iOS:

                                            Device.OpenUri(new Uri("http://maps.apple.com/?q=" + Uri.EscapeDataString(pinAddress)));

                                            break;

                                        case TargetPlatform.Android:

                                            Device.OpenUri(new Uri("geo:0,0" + "?q=" + Uri.EscapeDataString(pinAddress)));

                                            break;
                                    }
                                    break;
                                case "Zum Eintrag":

                                    // The pin's PoiId is matched against the list field, and the
                                    // first match opens the details.
                                    foreach (var poi in list)
                                    {
                                        if (poi.Id == pinId)
                                        {
                                            setTabbedPages(poi);
                                            break;
                                        }
                                    }

                                    break;
                            }
                        }
                    });
            }
            return mapView;
        }

        public async void setTabbedPages(POI p)
        {
            int currentPageIdx = 0;
            // galleryPageIdx stays 0 when no media tab is added; the start page always sits at
            // index 0, so the check in the handler below then never fires.
            int galleryPageIdx = 0;

            ComplexPoi _poi = null;
            var vm = new ComplexPoiViewModel();
            var item = p;

            // Blocks until the full POI has loaded; every tab below reads vm.Poi after this
            // returns.
            Task.Run(async () => _poi = await vm.GetPoi(item.Id)).Wait();

            var tabbedPage = new TabbedPagePoi(item)
            {
                Title = item.Title
            };

            var startPage = new ContentPagePoiDetails(item, vm.Poi)
            {
                BindingContext = vm.Poi,
                Icon = new FileImageSource { File = "ico_poi.png" }
            };

            // On Android the media tab is this empty placeholder page; on other platforms the
            // TabbedPageMedia itself is the tab.
            var tabbedMedia = new ContentPage
            {
                Title = "Mediagalerie",
                Icon = new FileImageSource { File = "ico_media.png" }
            };

            var tabbedPageMedia = new TabbedPageMedia(vm.Poi);

            tabbedPage.Children.Add(startPage);
            tabbedPage.Children.Add(new ContentPagePoiDescription(vm.Poi, item)
            {
                BindingContext = vm.Poi,
                Icon = new FileImageSource { File = "ico_details.png" }
            });
            tabbedPage.Children.Add(new ContentPagePoiMap(vm.Poi, item)
            {
                BindingContext = vm.Poi,
                Icon = new FileImageSource { File = "ico_map.png" }
            });
            if (vm.Poi.Gallery != null)
            {
                // A media tab is added only when the gallery exists and there are images, a
                // panorama URL or a video URL.
                if (vm.Poi.Gallery.Images.Count > 0 || !string.IsNullOrEmpty(vm.Poi.PanoUrl) || !string.IsNullOrEmpty(vm.Poi.VideoUrl))
                {
                    if (Device.OS == TargetPlatform.Android)
                    {
                        tabbedPage.Children.Add(tabbedMedia);
                        galleryPageIdx = tabbedPage.Children.IndexOf(tabbedMedia);
                    }
                    else
                    {
                        tabbedPage.Children.Add(tabbedPageMedia);
                        galleryPageIdx = tabbedPage.Children.IndexOf(tabbedPageMedia);
                    }
                }
            }
            // The rating tab is added only when there is at least one review.
            if (vm.Poi.Reviews != null && vm.Poi.Reviews.Count > 0)
            {
                tabbedPage.Children.Add(new ContentPagePoiRating(vm.Poi, item)
                {
                    BindingContext = vm.Poi,
                    Icon = new FileImageSource { File = "ico_rating.png" }
                });
            }

            // Selecting the media tab switches back to the start page and pushes a fresh
            // TabbedPageMedia as a separate page instead.
            tabbedPage.CurrentPageChanged += async (s, k) =>
            {
                currentPageIdx = tabbedPage.Children.IndexOf(tabbedPage.CurrentPage);

                if (galleryPageIdx == currentPageIdx && galleryPageIdx != 0)
                {
                    tabbedPage.CurrentPage = startPage;

                    if (vm.Poi.Gallery != null) // HACK, due to bug of pop method of navigation stack
                    {
                        await Navigation.PushAsync(new TabbedPageMedia(vm.Poi));
                    }
                }
            };

            // Because the method is async void, callers cannot await it or catch its exceptions;
            // the tabbed page is pushed onto this page's navigation stack.
            await Navigation.PushAsync(tabbedPage);
        }
    }
}
