/*
 * Backs the navigation drawer by turning nested menu lists from ElleVexService into observable
 * groups of items, exposing login-related visibility flags and running a search command. The login
 * flags are not stored: each getter reads ElleVexService or IFacebookService through
 * DependencyService. So the constructor subscribes to MessagingCenter messages and raises
 * property-changed for those flags whenever the token, profile or app data change. UpdateMenu must
 * run before DefaultMenuItem is read. Search only broadcasts the query; the listener of the
 * "search" message does the navigation.
 */
namespace ElleVex.Common.ViewModels
{
    using Common.Models;
    using Common.Resx;
    using Common.Services;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class DrawerViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by UpdateMenu; DrawerPage reads it so the menu is built from cached data only while
        /// this is still false.
        /// </summary>
        bool _isLoaded;

        /// <summary>
        /// These names are passed to OnPropertyChanged, so each value must match the property it
        /// notifies for, or bindings will not refresh.
        /// </summary>
        public const string SearchQueryTextPropertyName = "SearchQueryText";

        string _searchQueryText;

        public const string ShowLoginWithFacebookPropertyName = "ShowLoginWithFacebook";

        public const string ShowLogoutButtonPropertyName = "ShowLogoutButton";

        public const string IsLoggedInPropertyName = "IsLoggedIn";

        public const string LoginNamePropertyName = "LoginName";

        public const string ShowNativeLoginButtonName = "ShowNativeLoginButton";

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            // Setting this raises no change notification, since it is only read by code, not by
            // bindings.
            protected set
            {
                _isLoaded = value;
            }
        }

        public ObservableCollection<DrawerGroupViewModel> MenuItems { get; protected set; }

        public DrawerItemViewModel DefaultMenuItem { get; protected set; }

        public string SearchQueryText
        {
            get
            {
                return _searchQueryText;
            }
            set
            {
                SetProperty(ref _searchQueryText, value, SearchQueryTextPropertyName);
                // The search can run once the text is no longer blank, and not after it is cleared.
                ((Command)SearchQueryCompletedCommand).ChangeCanExecute();
            }
        }

        public bool ShowLoginWithFacebook
        {
            get
            {
                // With Facebook logged in this is true. Logged out everywhere it is also true.
                // Logged in to the service without Facebook it is false, and ShowLogoutButton is
                // true instead.
                return DependencyService.Get<IFacebookService>().IsLoggedIn || !IsLoggedIn;
            }
        }

        public bool ShowLogoutButton
        {
            get
            {
                var facebookService = DependencyService.Get<IFacebookService>();
                return IsLoggedIn && !facebookService.IsLoggedIn;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return DependencyService.Get<ElleVexService>().IsLoggedIn;
            }
        }

        public string LoginName
        {
            get
            {
                return DependencyService.Get<ElleVexService>().LoginName;
            }
        }

        /// <summary>
        /// Determines whether the native login buttons should be visible.
        /// </summary>
        public bool ShowNativeLoginButton {
            get {
                // Visible only on iOS and only while logged out of the service.
                return !IsLoggedIn && Device.RuntimePlatform == Device.iOS;
            }
        }

        public ICommand SearchQueryCompletedCommand { get; protected set; }

        public DrawerViewModel()
        {
            Title = AppResources.AppName;
            this.MenuItems = new ObservableCollection<DrawerGroupViewModel>();
            // The command parameter is ignored, and CanExecute is rechecked only when the
            // SearchQueryText setter calls ChangeCanExecute.
            this.SearchQueryCompletedCommand = new Command(nothing => this.Search(), nothing => !string.IsNullOrWhiteSpace(this.SearchQueryText));

            // update action cell visibility if the FB context changes
            MessagingCenter.Subscribe<IFacebookService, string>(this, "tokenChanged", (service, token) =>
            {
                OnPropertyChanged(ShowLoginWithFacebookPropertyName);
                OnPropertyChanged(ShowLogoutButtonPropertyName);
            });
            // A profile change can also change the login state, so the native login button is
            // refreshed here too.
            MessagingCenter.Subscribe<IFacebookService, string>(this, "profileChanged", (service, name) =>
            {
                OnPropertyChanged(ShowLoginWithFacebookPropertyName);
                OnPropertyChanged(ShowLogoutButtonPropertyName);
                OnPropertyChanged(ShowNativeLoginButtonName);
            });
            // Every flag depends on IsLoggedIn, so all five are raised when app data changes.
            MessagingCenter.Subscribe<ElleVexService, AppData>(this, "appDataChanged", (service, data) =>
            {
                OnPropertyChanged(IsLoggedInPropertyName);
                OnPropertyChanged(LoginNamePropertyName);
                OnPropertyChanged(ShowLoginWithFacebookPropertyName);
                OnPropertyChanged(ShowLogoutButtonPropertyName);
                OnPropertyChanged(ShowNativeLoginButtonName);
            });
        }

        /// <summary>
        /// Rebuilds MenuItems from scratch: each inner list becomes one group keyed by its position
        /// ("0", "1", ...), and each item's URL and icon URL are parsed through the service.
        /// </summary>
        public void UpdateMenu(System.Collections.Generic.IList<System.Collections.Generic.IList<AppMenuItem>> menus)
        {
            var cs = DependencyService.Get<ElleVexService>();

            this.IsLoaded = true;
            this.MenuItems.Clear();
            foreach (var menu in menus)
            {
                var index = menus.IndexOf (menu);
                var group = new DrawerGroupViewModel (index.ToString ());
                this.MenuItems.Add (group);
                
                foreach (var item in menu) {
                    var uri = cs.ParseURLString (item.Url);
                    var iconURI = cs.ParseIconURLString (item.IconUrl);
                    group.Add (new DrawerItemViewModel (uri, item.Type, item.Title, iconURI));
                }
            }
            // Requires at least one group holding at least one item; an empty menus list or an
            // empty first group makes this indexer throw.
            this.DefaultMenuItem = this.MenuItems [0] [0];
        }

        public void Search()
        {
            // MainPage subscribes to this message and opens the search result page.
            MessagingCenter.Send<DrawerViewModel, string>(this, "search", SearchQueryText);
        }
    }
}
