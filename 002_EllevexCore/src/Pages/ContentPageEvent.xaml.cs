/*
 * Builds the event list by streaming an XML feed, chosen by the configured region, and filling
 * Event objects while it reads. Element nodes record the current element name, start a new Event
 * at each "entry", and collect link hrefs. Title, content and location come from CDATA sections
 * and are HTML-decoded, and the content also has its tags stripped. The start date comes from a
 * text node. Events are bound in feed order with no cap, and selecting one opens a modal details
 * page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Ellevex.Core.Models;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
    public partial class ContentPageEvent : ContentPage
    {
        public ContentPageEvent()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            InitializeComponent();

            var events = new List<Event>();
            // Holds the last opened element name, which is used to route the CDATA and text nodes
            // that follow.
            var currentLeaf = string.Empty;

			var region = Config.Get.QueryStringRegion.Replace("&region=", ",").Replace("region", "REGIONID");
			using var reader = XmlReader.Create($"http://api.portal.example/api/ExternalData/?url=http://web1.portal.example/xml/eventim_liste_atom.xml.php?{ region }");
            // Values read before the first "entry" go to this placeholder, which is then
            // discarded.
            var item = new Event();

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        currentLeaf = reader.Name;
                        if (reader.Name == "entry")
                        {
                            item = new Event();
                        }

                        if (currentLeaf == "link")
                        {
                            item.Links.Add(reader.GetAttribute("href"));
                        }
                        break;
                    // Title, content and location are read only from CDATA sections. Plain text
                    // inside those elements is ignored here.
                    case XmlNodeType.CDATA:
                        if (currentLeaf == "title")
                        {
                            item.Title = WebUtility.HtmlDecode(reader.Value);
                        }
                        if (currentLeaf == "content")
                        {
                            // Decoding runs before tag stripping, so encoded markup is removed
                            // too. For example, "&lt;b&gt;Live&lt;/b&gt;" becomes "<b>Live</b>"
                            // and then "Live".
                            item.Content = Regex.Replace(WebUtility.HtmlDecode(reader.Value), @"<[^>]*>", string.Empty);
                        }
                        if (currentLeaf == "ev:location")
                        {
                            item.Location = WebUtility.HtmlDecode(reader.Value);
                        }
                        break;
                    case XmlNodeType.Text:

                        if (currentLeaf == "link")
                        {
                            item.Links.Add(reader.GetAttribute("href"));
                        }
                        if (currentLeaf == "ev:startdate")
                        {
                            DateTime resultdate = new DateTime();
                            // When parsing fails, startDate is left as DateTime.MinValue.
                            DateTime.TryParse(reader.Value, out resultdate);
                            item.startDate = resultdate;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == "entry")
                        {
                            // Every closed entry is added, with no limit on how many.
                            events.Add(item);
                        }
                        break;
                }
            }

            EventListView.ItemsSource = events;
        }

	    protected override void OnAppearing()
        {
		    AnalyticsConnect.Track_App_Page("Event");
		}

        /// <summary>
        /// The selected Event is passed as both the constructor argument and the binding context.
        /// The "X" toolbar item closes the modal through this page's Navigation.
        /// </summary>
        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var ev = e.SelectedItem as Event;
            if (ev != null)
            {
                var detailsPage = new ContentPageEventDetails(ev)
                                   {
                                       Title = ev.Title,
                                       BindingContext = ev
                                   };

                NavigationPage.SetBackButtonTitle(this, string.Empty);
                var modalNav = new NavigationPage(detailsPage);
                modalNav.BarTextColor = Color.White;
                modalNav.BarBackgroundColor = Color.FromHex(Config.Get.PrimaryColor);
                modalNav.ToolbarItems.Add(new ToolbarItem { Name = "X", Command = new Command(() => { Navigation.PopModalAsync(); }) });

                await Navigation.PushModalAsync(modalNav);
            }

        }
    }
}
