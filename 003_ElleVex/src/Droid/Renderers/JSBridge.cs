/*
 * Exposes a setLocale method to page JavaScript and forwards each call's string to the
 * TitleWebView element's EmitJSAction on the main thread.
 */
using System;
using Java.Interop;
using Java.Lang;
using Xamarin.Forms.Platform.Android;
using ElleVex.Common.Controls;
using Xamarin.Forms;
using Android.Webkit;

namespace ElleVex.Droid.Renderers
{
    public class JSBridge : Java.Lang.Object
    {
        /// <summary>
        /// Held weakly so the Java-side bridge object registered with the WebView does not keep the
        /// renderer alive.
        /// </summary>
        readonly WeakReference<TitleWebViewRenderer> hybridWebViewRenderer;

        public JSBridge(TitleWebViewRenderer hybridRenderer)
        {
            hybridWebViewRenderer = new WeakReference<TitleWebViewRenderer>(hybridRenderer);
        }

        [JavascriptInterface]
        [Export("setLocale")]
        public void InvokeAction(string message)
        {
            TitleWebViewRenderer hybridRenderer;

            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer))
            {
                // JavaScript interface calls arrive on a WebView background thread, so the element
                // is touched only on the UI thread. If the renderer was collected or its element
                // is not a TitleWebView, the message is dropped.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var control = hybridRenderer.Element as TitleWebView;
                    if (control != null)
                    {
                        control.EmitJSAction(message);
                    }
                });
            }
        }
    }
}
