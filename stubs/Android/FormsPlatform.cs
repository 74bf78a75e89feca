// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, not served here):
// Forms.Init, FormsAppCompatActivity.LoadApplication (hands the app to the device), the export
// attribute and the renderer bases. A ButtonRenderer's native button sends the element's Clicked;
// a WebViewRenderer loads the element's source into a native WebView and reports Navigating (a
// cancelled navigation does not load) and Navigated (Success, or Failure on an error status or no
// answer), as Android's renderers do.
using System;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AWebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(ButtonRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(WebViewRenderer))]

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	public static class Forms
	{
		public static bool IsInitialized { get; private set; }
		public static Context Context { get; private set; }

		/// <summary>Registers the renderers that the loaded assemblies export (the device has set the
		/// platform services before the app starts).</summary>
		public static void Init(Context activity, Android.OS.Bundle bundle)
		{
			Context = activity;
			// Only exported renderers are registered here. Xamarin.Forms' own Init also registers
			// exported cells and image source handlers, and it sets up the device and platform
			// services itself.
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			IsInitialized = true;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		/// <summary>
		/// Nothing is shown in the activity. Xamarin.Forms' LoadApplication sets the app's main
		/// page as the activity's content.
		/// </summary>
		protected void LoadApplication(Application application) => ElleVex.Stubs.Android.DeviceState.OnApplicationLoaded(application);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public TElement OldElement { get; }
		public TElement NewElement { get; }
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		/// <summary>The native control that shows the element.</summary>
		global::Android.Views.View View { get; }
		void SetElement(VisualElement element);
	}

	/// <summary>
	/// This base is a plain View with no layout, whereas the renderers in Xamarin.Forms are view
	/// groups that host and lay out their native control.
	/// </summary>
	public class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
		where TView : View where TNativeView : global::Android.Views.View
	{
		public ViewRenderer(Context context) : base(context) { }

		public TView Element { get; private set; }
		public TNativeView Control { get; private set; }
		VisualElement IVisualElementRenderer.Element => Element;
		global::Android.Views.View IVisualElementRenderer.View => Control;

		protected void SetNativeControl(TNativeView control) => Control = control;

		public void SetElement(VisualElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = (TView)element;
			if (Element != null)
				Element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
	}

	public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
	{
		public ButtonRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			if (Control == null && e.NewElement != null)
			{
				var button = new global::Android.Widget.Button(Context);
				button.Click += (s, a) => ((IButtonController)Element)?.SendClicked();
				SetNativeControl(button);
			}
			if (Control != null && Element != null)
				Control.Text = Element.Text;
		}

		/// <summary>
		/// Only the text follows the element here. The library's button renderer also keeps
		/// colours, font, image, padding and the enabled state in step.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Button.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}

	public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
	{
		public const string AssetBaseUrl = "file:///android_asset/";
		WebNavigationEvent _event = WebNavigationEvent.NewPage;
		bool _failed, _ignoreSourceChanges;

		public WebViewRenderer(Context context) : base(context) { }

		IWebViewController Controller => Element;

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			if (Control == null)
			{
				var webView = new AWebView(Context);
				webView.SetWebViewClient(new FormsWebViewClient(this));
				webView.SetWebChromeClient(new global::Android.Webkit.WebChromeClient());
				SetNativeControl(webView);
			}
			if (e.OldElement is IWebViewController old)
			{
				old.GoBackRequested -= OnGoBackRequested;
				old.GoForwardRequested -= OnGoForwardRequested;
			}
			if (e.NewElement != null)
			{
				Controller.GoBackRequested += OnGoBackRequested;
				Controller.GoForwardRequested += OnGoForwardRequested;
				Element.Source?.Load(this);
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == WebView.SourceProperty.PropertyName && !_ignoreSourceChanges)
				Element.Source?.Load(this);
		}

		public void LoadHtml(string html, string baseUrl)
		{
			_event = WebNavigationEvent.NewPage;
			Control.LoadDataWithBaseURL(baseUrl ?? AssetBaseUrl, html, "text/html", "UTF-8", null);
		}

		public void LoadUrl(string url)
		{
			if (!SendNavigatingCanceled(url))
			{
				_event = WebNavigationEvent.NewPage;
				Control.LoadUrl(url);
			}
		}

		bool SendNavigatingCanceled(string url)
		{
			var args = new WebNavigatingEventArgs(_event, new UrlWebViewSource { Url = url }, url);
			Controller.SendNavigating(args);
			UpdateCanGoBackForward();
			return args.Cancel;
		}

		void OnGoBackRequested(object sender, EventArgs e)
		{
			if (Control.CanGoBack())
			{
				_event = WebNavigationEvent.Back;
				Control.GoBack();
			}
			UpdateCanGoBackForward();
		}

		void OnGoForwardRequested(object sender, EventArgs e)
		{
			if (Control.CanGoForward())
			{
				_event = WebNavigationEvent.Forward;
				Control.GoForward();
			}
			UpdateCanGoBackForward();
		}

		void UpdateCanGoBackForward()
		{
			if (Element == null || Control == null)
				return;
			Controller.CanGoBack = Control.CanGoBack();
			Controller.CanGoForward = Control.CanGoForward();
		}

		class FormsWebViewClient : global::Android.Webkit.WebViewClient
		{
			readonly WebViewRenderer _renderer;
			public FormsWebViewClient(WebViewRenderer renderer) { _renderer = renderer; }

			public override bool ShouldOverrideUrlLoading(AWebView view, string url) => _renderer.Element == null || _renderer.SendNavigatingCanceled(url);
			public override void OnPageStarted(AWebView view, string url) => _renderer._failed = false;
			/// <summary>
			/// Every error gives Failure here, whereas the client in Xamarin.Forms reports Timeout
			/// when the load timed out.
			/// </summary>
			public override void OnReceivedError(AWebView view, string url, string description) => _renderer._failed = true;

			public override void OnPageFinished(AWebView view, string url)
			{
				var r = _renderer;
				if (r.Element == null)
					return;
				WebViewSource source = new UrlWebViewSource { Url = url };
				if (url != AssetBaseUrl)
				{
					r._ignoreSourceChanges = true;
					((IElementController)r.Element).SetValueFromRenderer(WebView.SourceProperty, source);
					r._ignoreSourceChanges = false;
				}
				r.Controller.SendNavigated(new WebNavigatedEventArgs(r._event, source, url, r._failed ? WebNavigationResult.Failure : WebNavigationResult.Success));
				r.UpdateCanGoBackForward();
				r._event = WebNavigationEvent.NewPage;
			}
		}
	}
}
