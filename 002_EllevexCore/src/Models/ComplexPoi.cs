using Xamarin.Forms;

namespace Ellevex.Core.Models
{
    /// <summary>
    /// A POI as the entry pages show it, with its address on one line and its hours as a web page.
    /// </summary>
    public class ComplexPoi : ElleVex.Content.POI
    {
        /// <summary>"Street, ZipCode City", as the map pins show it.</summary>
        public string CompleteAdress =>
            Address == null ? string.Empty : Address.Street + ", " + Address.ZipCode + " " + Address.City;

        /// <summary>The hours (the HTML table for "##" hours) as a page for a WebView.</summary>
        public HtmlWebViewSource WebViewHtmlHoursWork =>
            new HtmlWebViewSource { Html = "<html><body>" + HoursWork + "</body></html>" };
    }
}
