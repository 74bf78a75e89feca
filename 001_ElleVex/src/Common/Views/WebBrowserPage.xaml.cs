using System;
using System.Windows.Input;
using ElleVex.Common.Resx;

using Xamarin.Forms;

namespace ElleVex.Common.Views
{
	public partial class WebBrowserPage : ContentPage
	{
		/// <summary>
		/// Bindable property for the title of the web page to be displayed.
		/// </summary>
		public static readonly BindableProperty PageTitleProperty = BindableProperty.Create<WebBrowserPage, string> (p => p.PageTitle, "");
		/// <summary>
		/// Bindable property for the command to execute when navigating backwards.
		/// </summary>
		public static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create<WebBrowserPage, ICommand> (w => w.GoBackCommand, null);
		/// <summary>
		/// Bindable property for the command to execute when navigating forwards.
		/// </summary>
		public static readonly BindableProperty GoForwardCommandProperty = BindableProperty.Create<WebBrowserPage, ICommand> (w => w.GoForwardCommand, null);
		/// <summary>
		/// Bindable property for the command to execute when the user wants to share the web page.
		/// </summary>
		public static readonly BindableProperty ShareCommandProperty = BindableProperty.Create<WebBrowserPage, ICommand> (w => w.ShareCommand, null);

		public WebBrowserPage (string url)
		{
			InitializeComponent ();

			webView.Navigated += (sender, e) => {
				// Navigated may be raised off the UI thread, and CanExecuteChanged handlers
				// usually touch bound buttons, so the refresh is marshalled to the main thread.
				Device.BeginInvokeOnMainThread (() => {
					((Command)GoBackCommand).ChangeCanExecute ();
					((Command)GoForwardCommand).ChangeCanExecute ();
					((Command)ShareCommand).ChangeCanExecute ();
				});
			};
			// Setting Source here comes before the commands exist, so a Navigated handler that ran
			// at once would cast a null command; the main-thread post defers it until the
			// constructor has finished.
			webView.Source = url;

			GoBackCommand = new Command (nothing => webView.GoBack (), nothing => webView.CanGoBack);

			GoForwardCommand = new Command (nothing => webView.GoForward (), nothing => webView.CanGoForward);

			ShareCommand = new Command (
				// executed function
				async nothing => {
					string openInBrowserButtonTitle = null;

					// The button title depends on the platform, and the chosen title is also the
					// value compared against the sheet result below.
					Device.OnPlatform (() => openInBrowserButtonTitle = AppResources.WebBrowserShareActionSheetOpenInSafariBrowserButtonTitle,
						() => openInBrowserButtonTitle = AppResources.WebBrowserShareActionSheetOpenInExternalBrowserButtonTitle);

					var action = await DisplayActionSheet (null, AppResources.WebBrowserShareActionSheetCancelButtonTitle, null, openInBrowserButtonTitle);
					// A cancelled sheet returns the cancel title, or null when dismissed, so
					// neither matches.
					if (action == openInBrowserButtonTitle) {
						// Only a URL source has an address to open; other source types do nothing
						// here.
						var urlWebView = webView.Source as UrlWebViewSource;
						if (urlWebView != null) {
							// The URL is checked as absolute only by the can-execute check, so it
							// may have changed since; an invalid URL makes the Uri constructor
							// throw.
							Device.OpenUri (new Uri (urlWebView.Url));
						}
					}
				},
				// pre-execute evaluation function
				nothing => {
					var urlWebView = webView.Source as UrlWebViewSource;
					Uri uri;
					if (urlWebView == null) {
						return false;
					} else {
						// Share is enabled only for an absolute URL, because a relative one cannot
						// be handed to the device browser.
						return Uri.TryCreate (urlWebView.Url, UriKind.Absolute, out uri);
					}
				}
			);
		}

		/// <summary>
		/// Title of the web page to be displayed.
		/// </summary>
		/// <value>The title of the web page.</value>
		public string PageTitle {
			get { return (string)GetValue (PageTitleProperty); }
			set { 
				SetValue (PageTitleProperty, value); 
				// The page Title mirrors PageTitle only when set through this property; binding to
				// PageTitleProperty directly skips this.
				Title = PageTitle;
			}
		}

		/// <summary>
		/// Command to execute to navigate backwards.
		/// </summary>
		/// <value>The navigate back command.</value>
		public ICommand GoBackCommand { 
			get { return (ICommand)GetValue (GoBackCommandProperty); }
			protected set { SetValue (GoBackCommandProperty, value); }
		}

		/// <summary>
		/// Command to execute to navigate forwards.
		/// </summary>
		/// <value>The navigate forward command.</value>
		public ICommand GoForwardCommand { 
			get { return (ICommand)GetValue (GoForwardCommandProperty); }
			protected set { SetValue (GoForwardCommandProperty, value); }
		}

		/// <summary>
		/// Command to execute the 'Share' functionality requested by the user.
		/// </summary>
		/// <value>The share command.</value>
		public ICommand ShareCommand { 
			get { return (ICommand)GetValue (ShareCommandProperty); }
			protected set { SetValue (ShareCommandProperty, value); }
		}

		public void OnCloseClicked (object sender, EventArgs e)
		{
			Navigation.PopModalAsync ();
		}
	}
}
