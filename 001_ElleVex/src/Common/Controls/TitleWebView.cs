/*
 * Extends the Xamarin.Forms WebView with a PageTitle property that pushes its value out to a
 * binding source. It also has a handler that turns prefixed action strings into calls on the
 * ElleVexService it gets from DependencyService.
 */
using ElleVex.Common.Services;
using Xamarin.Forms;

namespace ElleVex.Common.Controls
{
    public class TitleWebView : WebView
    {
        /// <summary>
        /// OneWayToSource means the view writes the value and the binding copies it to the source.
        /// Values set on the source do not flow back into the view.
        /// </summary>
        public static readonly BindableProperty PageTitleProperty =
            BindableProperty.Create(
                nameof(PageTitle),
                typeof(string),
                typeof(TitleWebView),
                default(string),
                BindingMode.OneWayToSource);

        public TitleWebView()
        {
        }

        /// <summary>
        /// An action that matches none of the three forms is ignored. A null action throws on the
        /// first StartsWith.
        /// </summary>
        public void EmitJSAction(string action)
        {
            if(action.StartsWith("set-locale", System.StringComparison.Ordinal))
            {
                // "set-locale:nl" passes "nl" to setLocale once the prefix is stripped.
                DependencyService.Get<ElleVexService>().setLocale(action.Replace("set-locale:", ""));
            } else if(action == "reload-app-data")
            {
                DependencyService.Get<ElleVexService>().InvokeLoadAppData(false, null, true);
            } else if(action.StartsWith("set-session-id:"))
            {
                var ellevexService = DependencyService.Get<ElleVexService>();
                // Only the text between the first and second colon is kept. "set-session-id:abc"
                // gives "abc".
                ellevexService.SessionID = action.Split(':')[1];
                // The data reload is requested only after SessionID has been assigned.
                ellevexService.InvokeLoadAppData(false, null, true);
            }
        }

        public string PageTitle
        {
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }
    }
}
