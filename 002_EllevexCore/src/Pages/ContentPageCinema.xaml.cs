/*
 * Builds the cinema listing by streaming an XML feed, chosen by the configured region, and filling
 * Movie objects while it reads. Element nodes record the current element name and start a new
 * Movie at each "entry". Text nodes are routed by that name into Movie fields, and a closing
 * "entry" stores the movie in the list. The list is sorted by start date and bound to the list
 * view. Selecting a row opens a details page modally inside its own navigation page with a close
 * button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellevex.Core.Models;
using Ellevex.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml;

namespace Ellevex.Core.Pages
{
    public partial class ContentPageCinema : ContentPage
    {
        public ContentPageCinema()
        {
            InitializeComponent();

            var movies = new List<Movie>();
            // Holds the name of the most recently opened element. Closing tags do not reset it, so
            // the text that follows is filed under the last opened name.
            var currentLeaf = string.Empty;

			// Turns the region query string into a parameter list. For example,
			// "region=5&region=7" becomes "region=5,7", and then "REGIONID=5,7".
			var region = Config.Get.QueryStringRegion.Replace("&region=", ",").Replace("region", "REGIONID");
			using var reader = XmlReader.Create($"http://api.portal.example/api/ExternalData/?url=http://web1.portal.example/xml/kino_filme.xml.php?{ region }");
            // A placeholder Movie gives values that appear before the first entry somewhere to go.
            // The first "entry" element replaces it, so those values never reach the list.
            var item = new Movie();

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        currentLeaf = reader.Name;
                        if (reader.Name == "entry")
                        {
                            item = new Movie();
                        }

                        // Each link element adds its href in document order. The details page
                        // relies on this order, because it opens Links[1].
                        if (currentLeaf == "link")
                        {
                            item.Links.Add(reader.GetAttribute("href"));
                        }

                        break;
                    case XmlNodeType.Text:
                        if (currentLeaf == "title")
                        {
                            item.Title = reader.Value;
                        }

                        if (currentLeaf == "dc:title")
                        {
                            item.Cinema = reader.Value;
                        }

                        if (currentLeaf == "content")
                        {
                            item.Content = reader.Value;
                        }

                        if (currentLeaf == "dcterms:alternative")
                        {
                            // int.Parse throws on text that is not numeric. Such an exception
                            // escapes the constructor, and the page is not created.
                            item.MovieId = int.Parse(reader.Value);
                        }

                        if (currentLeaf == "dc:creator")
                        {
                            item.CinemaId = int.Parse(reader.Value);
                        }

                        if (currentLeaf == "dcterms:conformsTo")
                        {
                            item.Length = reader.Value;
                        }

                        if (currentLeaf == "dcterms:requires")
                        {
                            item.FSK = "FSK: " + reader.Value;
                        }

                        if (currentLeaf == "ev:location")
                        {
                            item.Location = reader.Value.Replace("#_#", " ");
                        }

                        if (currentLeaf == "link")
                        {
                            item.Links.Add(reader.GetAttribute("href"));
                        }
                        if (currentLeaf == "dcterms:dateSubmitted")
                        {
                            DateTime resultdate = new DateTime();
                            // When TryParse fails, resultdate holds DateTime.MinValue, so that
                            // movie sorts to the front of the list.
                            DateTime.TryParse(reader.Value, out resultdate);

                            item.startDate = resultdate;
                        }
                        if (currentLeaf == "dcterms:isPartOf")
                        {
                            item.Genre = reader.Value;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == "entry")
                        {
                            // At most 100 movies are stored. Entries after the hundredth are still
                            // read to the end of the stream but are not added.
                            if (movies.Count < 100)
                            {
                                movies.Add(item);
                            }
                            else
                            {
                                break;
                            }
                        }
                        break;
                }
            }

            // OrderBy is deferred and stable, so movies with equal start dates keep their feed
            // order.
            CinemaListView.ItemsSource = movies.OrderBy(i => i.startDate);
        }
        protected override void OnAppearing()
        {
			AnalyticsConnect.Track_App_Page("Cinema");
		}

        /// <summary>
        /// The selected Movie is passed to the details page both as its constructor argument and as
        /// its binding context. The "X" toolbar item pops the modal through this page's Navigation.
        /// </summary>
        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var mov = e.SelectedItem as Movie;
            if (mov != null)
            {
                var detailsPage = new ContentPageCinemaDetails(mov)
                                   {
                                       Title = mov.Title,
                                       BindingContext = mov
                                   };

                var modalNav = new NavigationPage(detailsPage);
                modalNav.BarTextColor = Color.White;
                modalNav.BarBackgroundColor = Color.FromHex(Config.Get.PrimaryColor);
                modalNav.ToolbarItems.Add(new ToolbarItem { Name = "X",  Command = new Command(() => { Navigation.PopModalAsync(); }) });

                await Navigation.PushModalAsync(modalNav);
            }
        }
    }
}
