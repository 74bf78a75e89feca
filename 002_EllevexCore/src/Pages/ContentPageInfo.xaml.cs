/*
 * Code-behind for the info page: it wires the XAML social buttons to open external links and
 * reports an analytics page view each time the page appears.
 */
#region

using System;
using Ellevex.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Ellevex.Core.Pages
{
    public partial class ContentPageInfo : ContentPage
    {
        public ContentPageInfo()
        {
            InitializeComponent();

            // Each handler prefers the configured link and falls back to a fixed URL only when the
            // setting is null or empty. A non-empty value that is not an absolute URI makes new
            // Uri throw when the button is tapped.
            ButtonFacebook.Clicked +=
            (sender, e) =>
                Device.OpenUri(new Uri(string.IsNullOrEmpty(Config.Get.CustomLinkFacebook)
                    ? "http://www.facebook.com/ExampleCompanyPage"
                    : Config.Get.CustomLinkFacebook));

            ButtonYoutube.Clicked +=
                (sender, e) =>
                    Device.OpenUri(new Uri(string.IsNullOrEmpty(Config.Get.CustomLinkYoutube)
                        ? "http://www.youtube.com/ExampleCompanyChannel"
                        : Config.Get.CustomLinkYoutube));
            ButtonGooglePlus.Clicked +=
                (sender, e) =>
                    Device.OpenUri(new Uri(string.IsNullOrEmpty(Config.Get.CustomLinkTwitter)
                        ? "https://plus.google.com/100000000000000000000"
                        : Config.Get.CustomLinkTwitter));
        }

        protected override void OnAppearing()
        {
            AnalyticsConnect.Track_App_Page("Info");
        }
    }
}
