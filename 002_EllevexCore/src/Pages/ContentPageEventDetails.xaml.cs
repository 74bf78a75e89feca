/*
 * Shows one Event, bound by the caller, and its button opens the event's first link.
 */
using Ellevex.Core.Models;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
	public partial class ContentPageEventDetails : ContentPage
	{
		private Event Ev;

		public ContentPageEventDetails (Event ev)
		{
			Ev = ev;
			InitializeComponent();
		}

        /// <summary>
        /// FirstOrDefault is reached only when at least one link exists, so the Uri is built from
        /// the first href collected from the feed.
        /// </summary>
        public void OnButtonClicked(object sender, EventArgs args)
        {
            if (Ev != null && Ev.Links.Count > 0)
                Device.OpenUri(new Uri(Ev.Links.FirstOrDefault()));
        }

	    protected override void OnAppearing()
	    {
			AnalyticsConnect.Track_App_Page("Event-Details");
		}
	}
}
