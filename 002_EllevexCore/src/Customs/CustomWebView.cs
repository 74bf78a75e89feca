using Xamarin.Forms;

namespace Ellevex.Core.Customs
{
    /// <summary>The web view for article HTML without embedded frames.</summary>
    public class CustomWebView : WebView
    {
    }
}
