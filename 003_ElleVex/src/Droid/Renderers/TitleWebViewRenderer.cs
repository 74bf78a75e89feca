/*
 * Android renderer for TitleWebView. It copies the page title from the native WebView into the
 * element's PageTitle property, registers a jsBridge object for page JavaScript, and answers page
 * geolocation prompts by asking for location-when-in-use permission.
 */
using System;

using Android.Content;
using Android.Webkit;
using ElleVex.Common.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TitleWebView), typeof(ElleVex.Droid.Renderers.TitleWebViewRenderer))]

namespace ElleVex.Droid.Renderers
{
	public class TitleWebViewRenderer : WebViewRenderer
    {
        public TitleWebViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // The chrome client is attached only on first attachment, when there was no previous
            // element.
            if (e.OldElement == null)
            {
                Control.SetWebChromeClient(new TitleWebViewClient(this));
            }

            if (e.NewElement != null)
            {
                // Added for each new element. Page script calling jsBridge.setLocale(...) then
                // reaches JSBridge.InvokeAction.
                Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");
            }
        }

        internal class TitleWebViewClient : WebChromeClient
        {
            readonly TitleWebViewRenderer titleWebViewRenderer;

            internal TitleWebViewClient(TitleWebViewRenderer titleWebViewRenderer)
            {
                this.titleWebViewRenderer = titleWebViewRenderer;
            }

            public override void OnReceivedTitle(Android.Webkit.WebView view, string title)
            {
                // If Element is null or not an IElementController, the received title is ignored.
                var element = titleWebViewRenderer.Element as IElementController;
                if (element != null)
                    element.SetValueFromRenderer(TitleWebView.PageTitleProperty, title);
            }

            /// <summary>
            /// async void returns nothing to the WebView. The decision reaches it only through
            /// callback.Invoke, with retain set to false so the answer is not remembered for later
            /// prompts.
            /// </summary>
            public override async void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
            {
                var permission = new Permissions.LocationWhenInUse();

                // Checks first and requests only when not granted, so an already granted
                // permission shows no dialog.
                var status = await permission.CheckStatusAsync();
                if (status != PermissionStatus.Granted)
                {
                    status = await permission.RequestAsync();
                }

                //is allow button pushed
                callback.Invoke(origin, status == PermissionStatus.Granted, false);
            }
        }
    }
}
