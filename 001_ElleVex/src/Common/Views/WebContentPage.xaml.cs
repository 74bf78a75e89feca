/*
 * Shows one URI in a WebView and tracks its progress with LoadingStatus, so the first content load
 * can be told apart from the load of the fallback error page. The Navigating handler does nothing
 * special while content loads. Once content has loaded, it cancels every navigation away from the
 * loaded URL and routes it instead: internal links push a new WebContentPage or start a photo
 * download, and other links open in the device browser. The Navigated handler advances the status,
 * and on a failed content load it shows an embedded failure.html. OnAppearing loads again when
 * nothing is loaded or the error page is showing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using ElleVex.Common.Services;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElleVex.Common.Views
{
	/// <summary>
	/// Success follows NotLoaded → LoadingContent → LoadedContent. Failure follows LoadingContent →
	/// LoadingErrorNeeded → LoadingError → LoadedError.
	/// </summary>
	public enum LoadingStatus
	{
		NotLoaded,
		LoadingContent,
		LoadedContent,
		LoadingErrorNeeded,
		LoadingError,
		LoadedError
	}

	public partial class WebContentPage : ContentPage
	{
		/// <summary>
		/// The original target; every LoadContent call starts again from this value.
		/// </summary>
		private Uri _uri;
		/// <summary>
		/// Set only when the content load succeeds. Navigating compares it with the new URL to tell
		/// a reload of this page apart from a link tap.
		/// </summary>
		private string _loadedUrl;
		private LoadingStatus _status = LoadingStatus.NotLoaded;

		/// <summary>
		/// Defaults to the app name and binds one way, from source to target.
		/// </summary>
		readonly BindableProperty PageTitleProperty =
			BindableProperty.Create(
				nameof(PageTitle),
				typeof(string),
				typeof(WebContentPage),
				Resx.AppResources.AppName,
				BindingMode.OneWay);

		protected  override void OnAppearing()
		{
			base.OnAppearing();
			// Loaded content is not reloaded each time the page appears. A page left on the error
			// screen tries the real URI again.
			if(_status == LoadingStatus.NotLoaded || _status == LoadingStatus.LoadedError) {
				LoadContent();
			}
		}

		public string PageTitle
		{
			get { return (string)GetValue(PageTitleProperty); }
			set
			{

				SetValue(PageTitleProperty, value);
				// Copies the stored value into the page Title, so both always match.
				Title = PageTitle;
			}
		}

		public WebContentPage(Uri uri)
		{
			InitializeComponent();

			Title = Resx.AppResources.AppName;
			// Pages pushed above this one show a back button with no text.
			NavigationPage.SetBackButtonTitle (this, "");
			_uri = uri;

			// Read once per page and used as a plain substring test on navigated URLs.
			var photoDownloadURLPattern = DependencyService.Get<ElleVexService>().GetPhotoDownloadURLPattern();

			webView.Navigating += (sender, e) =>
			{
				DebugEvent(e);

				if (Device.RuntimePlatform == "iOS" && e.Url.Equals("about:blank"))
				{
					e.Cancel = true;
				}


				// tel: and mailto: links go to the OS launcher, which is not awaited. The WebView
				// never loads them.
				if (e.Url.StartsWith("tel:") || e.Url.StartsWith("mailto:"))
				{
					Launcher.OpenAsync(e.Url);
					e.Cancel = true;
				}

				// While the first load runs, file: navigations are blocked.
				if (_status == LoadingStatus.LoadingContent && e.Url.StartsWith("file:"))
				{
					e.Cancel = true;
				}

				var mainservice = DependencyService.Get<ElleVexService>();
				// _loadedUrl is non-null whenever the status is LoadedContent. Navigations already
				// cancelled above skip this branch.
				if ((_status == LoadingStatus.LoadedContent) && !_loadedUrl.Equals(e.Url) && (!e.Cancel))
				{
					e.Cancel = true;
					if (mainservice.IsInternalUrl(e.Url))
					{
						var newuri = mainservice.CreateContentUriFromUrl(e.Url);
						// A null result drops the navigation silently, since it was already
						// cancelled.
						if (null != newuri)
						{

							// Photo-download URLs are checked before opening a page. A URL that
							// contains the pattern is downloaded and never shown.
							if (e.Url.Contains(photoDownloadURLPattern)){
							string downloadURL=	mainservice.CreateImageDownloadURL(e.Url);
							DisplayAlert("Downloaden", "Je afbeelding wordt gedownload en zal opgeslagen worden in je foto bibliotheek.", "Oké");
							DependencyService.Get<ImageDownloadService>().downloadImage(downloadURL);
							}
							else
							{
								// Each internal link gets its own page, so Back returns to this
								// one.
								var newpage = new WebContentPage(newuri);
								Navigation.PushAsync(newpage);

								}

						}
					}
					else
					{
						// External links should open immediately on device browsers. User can go back when ready.
						if (Device.RuntimePlatform == "Android")
						{
							// Android opens external links with the system-preferred browser mode.
							Browser.OpenAsync(e.Url, BrowserLaunchMode.SystemPreferred);
						}
						else
						{
							// On iOS, open external links on external browser.
							Browser.OpenAsync(e.Url, BrowserLaunchMode.External);
						}

					}
				}
				else{
					// This branch covers loads before content is ready, the loaded URL itself, and
					// navigations already cancelled. Photo-download URLs still trigger a download
					// here.
					if (e.Url.Contains(photoDownloadURLPattern))
					{
					string downloadURL= mainservice.CreateImageDownloadURL(e.Url);
					DisplayAlert("Downloaden", "Je afbeelding wordt gedownload en zal opgeslagen worden in je foto bibliotheek.", "Oké");
					DependencyService.Get<ImageDownloadService>().downloadImage(downloadURL);
					}

				}
			};

			webView.Navigated += (sender, e) =>
			{
				DebugEvent(e);

				if (e.Result != WebNavigationResult.Success)
				{
					Analytics.TrackEvent("Web load failed", new Dictionary<string, string> {
						{"URL", e.Url },
						{"Result", $"{e.Result.ToString()}" }
					});
				}

				switch (_status)
				{
					case LoadingStatus.LoadingContent:
						// A failed content load gives LoadingErrorNeeded and clears _loadedUrl. A
						// successful one records the URL that the event reports.
						_status = (e.Result == WebNavigationResult.Success) ? LoadingStatus.LoadedContent : LoadingStatus.LoadingErrorNeeded;
						if (_status != LoadingStatus.LoadedContent)
						{
							_loadedUrl = null;
						}
						else
						{
							_loadedUrl = e.Url;
						}
						break;
					case LoadingStatus.LoadingError:
						// Completing the failure page yields LoadedError, which lets OnAppearing
						// try again. Other statuses pass through unchanged.
						_status = LoadingStatus.LoadedError;
						break;
				}

				if (_status == LoadingStatus.LoadingErrorNeeded)
				{
					// LoadFailurePage switches the status to LoadingError, so this runs once per
					// failed content load.
					LoadFailurePage();
				}
			};
		}

		void DebugEvent(WebNavigationEventArgs e)
		{
		}

		void LoadContent()
		{
			// Set before Source changes so the Navigating handler already sees LoadingContent.
			_status = LoadingStatus.LoadingContent;
			// On iOS the URL is unescaped and reparsed before loading; _uri keeps the original for
			// later reloads, so it is never unescaped twice.
			Uri uri = _uri;
			if (Device.RuntimePlatform == "iOS")
			{
				string url = _uri.AbsoluteUri;
				// For example, "a%20b" becomes "a b" before it is parsed again.
				url = Uri.UnescapeDataString(url);
				uri = new Uri(url);
			}
			webView.Source = (UrlWebViewSource)uri;
		}
		void LoadFailurePage()
		{
			// Set before the source changes so the next Navigated maps it to LoadedError.
			_status = LoadingStatus.LoadingError;
			// The page is read from the assembly's manifest resources, so showing it needs no
			// network.
			Stream stream = typeof(WebContentPage).GetTypeInfo().Assembly.GetManifestResourceStream("ElleVex.Common.Resx.failure.html");
			var source = new HtmlWebViewSource();
			using (var r = new StreamReader(stream))
			{
				source.Html = r.ReadToEnd();
			}
			webView.Source = source;
		}
	}
}
