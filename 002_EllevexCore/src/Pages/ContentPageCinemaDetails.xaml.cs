/*
 * Shows one Movie, bound through the binding context set by the caller. Its button opens the
 * movie's second link.
 */
using Ellevex.Core.Models;
using System;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
	public partial class ContentPageCinemaDetails : ContentPage
	{
		public Movie Movie;

		public ContentPageCinemaDetails (Movie mov)
		{
		    Movie = mov;
			InitializeComponent();
		}

        /// <summary>
        /// Links[1] is the second href collected from the feed. Nothing opens unless the movie has
        /// at least two links.
        /// </summary>
        public void OnButtonClicked(object sender, EventArgs args)
        {
            if (Movie != null && Movie.Links.Count >= 2)
                Device.OpenUri(new Uri(Movie.Links[1]));
        }

	    protected override void OnAppearing()
	    {
			AnalyticsConnect.Track_App_Page("Cinema-Details");
		}
	}
}
