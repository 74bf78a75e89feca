/*
 * Wires the drawer to the detail area and coordinates startup. BootApp creates the view model and
 * drawer, loads cached app data, and either applies a stored locale or requests an app-data load.
 * The detail page is replaced on three paths: a drawer selection, a "search" message from
 * DrawerViewModel, and a push notification. ShowNotification waits on a TaskCompletionSource
 * completed by the "appDataLoaded" message, which is only subscribed while the page is showing, so
 * a message sent before OnAppearing does not complete it. A notification passed to the constructor
 * is shown after the first drawer selection.
 */
namespace ElleVex.Common.Views
{
    using System;
    using System.Collections.Generic;

    using Common.Services;
    using Common.ViewModels;
    using Common.Models;
    using Common.Resx;
    using Common.Messaging;

    using Xamarin.Forms;
    using Microsoft.AppCenter.Analytics;
    using System.Threading.Tasks;
    using System.Linq;

    /// <summary>
    /// Root page that shows the <see cref="T:DrawerPage"/> menu as flyout and the selected <see cref="T:WebContentPage"/> inside a <see cref="T:NavigationPage"/> as detail.
    /// If started from a push notification, the respective webpage is displayed once the app data has been loaded.
    /// </summary>
    public class MainPage : FlyoutPage
    {
        /// <summary>
        /// Completed by the first appDataLoaded message; after that, every ShowNotification call
        /// passes its await at once.
        /// </summary>
        readonly TaskCompletionSource<bool> _appDataLoadedTCS = new TaskCompletionSource<bool>();

        DrawerPage _master;

        DrawerViewModel ViewModel
        {
            get
            {
                return this.BindingContext as DrawerViewModel;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MainPage"/>.
        /// </summary>
        /// <param name="notification">An optional push notification to display.</param>
        public MainPage(PushNotification notification)
        {
            // Set before BootApp so the selection handler sees it; the handler clears it after
            // first use.
            _shouldShowNotification = notification != null;

            this.BootApp(notification);
        }

        bool _shouldShowNotification;

        void BootApp(PushNotification notification)
        {
            this.BindingContext = new DrawerViewModel();

            this.IconImageSource = AppStyle.DrawerIconSource;

            // The drawer shares this view model, so menu updates and login flags seen by the
            // drawer come from the same instance.
            this.Flyout = _master = new DrawerPage(this.ViewModel);

            // A new drawer has no PageSelection yet, so the detail starts as an empty page inside
            // a NavigationPage.
            var notificationPage = new NavigationPage(_master.PageSelection ?? new ContentPage());
            this.Detail = notificationPage;

            // Keeps the drawer's IsPresented in step so it can reset its search entry focus
            // handling.
            this.IsPresentedChanged += (sender, e) => this._master.IsPresented = this.IsPresented;

            this._master.PageSelectionChanged += (pageKey, newPage) => {
                if (newPage == null)
                    return;

                var notificationNavigationPage = new NavigationPage(newPage);
                notificationNavigationPage.BarTextColor = AppStyle.BarTextColor;

                // The wrapper was just created, so it never equals the current Detail, and this
                // branch runs on every selection.
                if (this.Detail != notificationNavigationPage)
                {
                    this.Detail = notificationNavigationPage;
                    // DrawerPage sets PageSelection before raising the event, so this is the title
                    // of newPage.
                    this.Detail.Title = this._master.PageSelection.Title;

                    // The constructor's notification is shown once, after the first selection, for
                    // example the default item chosen when the menus load.
                    if (this._shouldShowNotification)
                    {
                        this._shouldShowNotification = false;

                        // ShowNotification still waits for app data before it navigates.
                        Device.BeginInvokeOnMainThread(async () => await this.ShowNotification(notification));
                    }
                }
                // On phones the drawer closes after a choice; on tablets it stays as it is.
                if (Device.Idiom != TargetIdiom.Tablet)
                {
                    this.IsPresented = false;
                }
            };

            var cs = DependencyService.Get<ElleVexService>();
            cs.LoadCachedAppData();
            // A locale stored in the application properties goes through setLocale instead of the
            // direct load request.
            if (Application.Current.Properties.ContainsKey("locale")) {
                var locale = Application.Current.Properties ["locale"] as string;
                cs.setLocale (locale);
            } else {
                cs.InvokeLoadAppData(false, null, true);
            }

            // Subscribed in BootApp rather than OnAppearing, so it is not removed when the page
            // disappears.
            MessagingCenter.Subscribe<DrawerViewModel, string>(this, "search", (action, query) => {
                var uri = DependencyService.Get<ElleVexService>().CreateSearchUriForQuery(query);
                this.Detail = new NavigationPage(new WebContentPage(uri));
                if (Device.Idiom != TargetIdiom.Tablet)
                {
                    this.IsPresented = false;
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<PushNotificationService, PushNotificationMessagingEventArgs>(this, "pushNotification", async (PushNotificationService sender, PushNotificationMessagingEventArgs args) =>
            {
                var notification = args.Notification;
                // Notifications received while the app is running ask the user first; all others
                // open directly.
                if (notification.IsReceivedInApp)
                {
                    if (await this.DisplayAlert(notification.Title ?? AppResources.AppName, notification.Body, AppResources.PushNotificationInAppAlertViewButtonTitle, AppResources.PushNotificationInAppAlertCancelButtonTitle))
                    {
                        await this.ShowNotification(notification);
                    }
                }
                else
                {
                    await this.ShowNotification(notification);
                }
            });

            MessagingCenter.Subscribe<ElleVexService>(this, "appDataLoaded", sender => {
                if (!_appDataLoadedTCS.Task.IsCompleted) {
                    _appDataLoadedTCS.TrySetResult(true);
                }
            });
        }

        public async Task ShowNotification(PushNotification notification)
        {
            // wait for app data first
            await _appDataLoadedTCS.Task;

            Uri uri;
            var cs = DependencyService.Get<ElleVexService>();
            // Logged-in users get the notifications list as the base page. Other users get the
            // first item of the first menu, which needs Menus to hold at least one item.
            if (cs.IsLoggedIn)
            {
                // show notifications

                uri = cs.NotificationsUri;

                this.Detail = new NavigationPage(new WebContentPage(uri));
            }
            else
            {
                this.Detail = new NavigationPage(new WebContentPage(cs.CreateContentUriFromUrl(cs.Menus[0][0].Url)));
            }

            Analytics.TrackEvent("Open notification", new System.Collections.Generic.Dictionary<string, string>
            {
                { "Title", notification.Title },
                { "EntityID", notification.NotificationId },
            });

            if (Device.Idiom != TargetIdiom.Tablet)
            {
                this.IsPresented = false;
            }

            // The notification's own content is pushed on top of the base page, so going back
            // returns to it.
            uri = cs.CreateContentUriWithNotificationId(notification.NotificationId);
            await this.Detail.Navigation.PushAsync(new WebContentPage(uri));
        }

        protected override void OnDisappearing()
        {
            // OnAppearing adds both subscriptions again.
            MessagingCenter.Unsubscribe<ElleVexService>(this, "appDataLoaded");
            MessagingCenter.Unsubscribe<PushNotificationService, PushNotificationMessagingEventArgs>(this, "pushNotification");

            base.OnDisappearing();
        }
    }
}
