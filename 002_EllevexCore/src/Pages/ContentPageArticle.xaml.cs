/*
 * Shows one article as HTML in a web view. Both constructors store the article id, and the
 * two-argument one also stores the main-page flag. If the server answers, they load the article
 * synchronously and set the page title. OnAppearing runs the same reachability check and
 * initialisation again, then builds the web view from the view model's HTML. On Android, a page
 * created as the main page pops the modal stack when it disappears.
 */
using System;
using System.Threading.Tasks;
using Ellevex.Core.Customs;
using Ellevex.Core.Models;
using Ellevex.Core.Services;
using DeviceOrientation.Forms.Plugin.Abstractions;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;

namespace Ellevex.Core.Pages
{
	public partial class ContentPageArticle : ContentPage
    {
        public ArticleViewModel Vm;
        public int ItemId;
		private HtmlWebViewSource htmlSource;
        /// <summary>
        /// Only the two-argument constructor sets this, so pages built with the one-argument
        /// constructor keep it false and never pop on disappearing.
        /// </summary>
        private bool isMainPage;
		
        public ContentPageArticle(int id, bool _isMainPage)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
			ItemId = id;
            isMainPage = _isMainPage;
            InitializeComponent();
            if (getAppNetworkReachability())
            {
               ContentPageArticleInit();
            }
		}

        public ContentPageArticle(int id)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            ItemId = id;
            InitializeComponent();
            if (getAppNetworkReachability())
            {
                ContentPageArticleInit();
            }
        }

        /// <summary>
        /// Fetches only while there is no view model or no loaded article, so the call in
        /// OnAppearing reuses an article already loaded by the constructor. Wait blocks the calling
        /// thread until Get has finished.
        /// </summary>
        private void ContentPageArticleInit()
        {
            if (Vm == null || Vm.Article == null)
            {
                Vm = new ArticleViewModel();
                Task.Run(async () => { await Vm.Get(ItemId); }).Wait();
            }
            Title = Vm.Article.Title;
        }

		protected override void OnAppearing()
        {
			base.OnAppearing();
			AnalyticsConnect.Track_App_Page("Article");
            if (getAppNetworkReachability())
            {
                // Loads the article here when the server could not be reached at construction.
                ContentPageArticleInit();
                htmlSource = new HtmlWebViewSource { Html = Vm.WebViewHtml };

                // HTML containing "iframe" gets the stock WebView; every other HTML gets
                // CustomWebView. Both fill the page with the same source.
                if (Vm.WebViewHtml.Contains("iframe"))
                {

                    Content = new WebView
                     {
                         Source = htmlSource,
                         VerticalOptions = LayoutOptions.Fill,
                         HorizontalOptions = LayoutOptions.Fill
                     };
                }
                else
                {
                    Content = new CustomWebView
                    {
                        Source = htmlSource,
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                }
            }
		}
		
        /// <summary>
        /// This is an async void override, so Android's PopModalAsync runs after
        /// base.OnDisappearing has already returned to the caller.
        /// </summary>
        async protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (isMainPage)
            {
                if (Device.OS == TargetPlatform.Android)
                    await Navigation.PopModalAsync();
            }
        }
        
        /// <summary>
        /// A new client is created on every call, and the caller is blocked until IsReachable(3)
        /// completes. On failure the alert is shown without awaiting it and false is returned, so
        /// callers skip loading and building content.
        /// </summary>
        private bool getAppNetworkReachability()
        {
            var client = new EllevexClient();
            var isReachable = false;
            Task.Run(async () => { isReachable = await client.IsReachable(3); }).Wait();
            if (!isReachable)
            {
                DisplayAlert("Fehlermeldung:", "Eine Verbindung zum Server kann nicht hergestellt werden.", "OK");
                return false;
            }
            return true;
        }
    }
}
