/*
 * Code-behind for the drawer page. It binds to a DrawerViewModel, fills the menu from the
 * service's menus when it appears, and turns a tapped menu item into a WebContentPage reported
 * through PageSelectionChanged. While visible it listens for "menusChanged" to rebuild the menu,
 * and it stops listening when it disappears. IsPresented, set by the owning flyout page, works
 * with the Focused handler to keep the search entry from grabbing focus each time the drawer opens
 * on Android. The logout and native login buttons hand off to the services.
 */
namespace ElleVex.Common.Views
{
    using System;

    using Common.Models;
    using Common.Resx;
    using Common.Services;
    using Common.ViewModels;

    using Xamarin.Forms;

    using System.Collections.Generic;

    public partial class DrawerPage : ContentPage
    {
        /// <summary>
        /// Raised with the item's key and its new page; MainPage swaps its detail page in response.
        /// </summary>
        public event System.Action<string, Page> PageSelectionChanged;

        /// <summary>
        /// Reset each time the drawer opens; the first Focused event after that is treated as
        /// unwanted on Android.
        /// </summary>
        bool _searchEntryReady;

        bool _isPresented;
        public bool IsPresented
        {
            get
            {
                return _isPresented;
            }
            set
            {
                // Only real changes act, so assigning the same value again leaves the focus flag
                // untouched.
                if (value != _isPresented)
                {
                    _isPresented = value;
                    searchEntry.Unfocus();
                    if (_isPresented)
                    {
                        _searchEntryReady = false;
                    }
                }
            }
        }

        public Page PageSelection { get; private set; }

        public DrawerPage(DrawerViewModel viewModel)
        {
            this.InitializeComponent();

            this.IconImageSource = AppStyle.DrawerIconSource;

            this.BindingContext = viewModel;

            // Android workaround: keep the search entry from taking the focus when the drawer opens.
            searchEntry.Focused += (sender, e) =>
            {
                // The first focus after opening is undone on Android; the flag is set either way,
                // so the next tap focuses normally.
                if (!_searchEntryReady && Device.RuntimePlatform == Device.Android)
                {
                    searchEntry.Unfocus();
                }
                _searchEntryReady = true;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = this.BindingContext as DrawerViewModel;
            // Subscribed on every appearance and removed in OnDisappearing, so only one
            // subscription is active while the page shows.
            MessagingCenter.Subscribe<ElleVexService, IList<IList<AppMenuItem>>>(this, "menusChanged", (service, menus) =>
            {
                viewModel.UpdateMenu(menus);

                // attempt to set a default selected item, even if the active menu has changed in the meantime
                if (this.listView.SelectedItem == null)
                {
                    this.listView.SelectedItem = viewModel.DefaultMenuItem;
                }
            });
            // Builds the menu from the service's current menus only while none has been loaded; if
            // Menus is still null, this retries on the next appearance, or menusChanged fills it.
            if (viewModel != null && !viewModel.IsLoaded)
            {
                var cs = DependencyService.Get<ElleVexService>();
                if (cs.Menus != null)
                {
                    viewModel.UpdateMenu(cs.Menus);

                    // try to set default selected menu item
                    if (this.listView.SelectedItem == null)
                    {
                        this.listView.SelectedItem = viewModel.DefaultMenuItem;
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ElleVexService, IList<IList<AppMenuItem>>>(this, "menusChanged");

            base.OnDisappearing();
        }

        protected void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var listView = sender as ListView;
            // Reads the list's current selection rather than the event args.
            var selectedItem = listView.SelectedItem as DrawerItemViewModel;
            if (selectedItem == null)
            {
                return;
            }

            this.UpdateItemSelection(selectedItem);

            // Clearing the selection lets the same item be tapped again; the resulting
            // ItemSelected event stops at the null check above.
            listView.SelectedItem = null;
        }

        void UpdateItemSelection(DrawerItemViewModel newValue)
        {
            // web pages

            if (newValue.Opacity < 1)
            {
                return;
            }
            if (newValue.Uri == null)
            {
                return;
            }
            // Only List and Entity items open a page; any other type is ignored.
            switch (newValue.Type)
            {
                // navigation inside webview
                case MenuItemType.List:
                case MenuItemType.Entity:
                    {
                        // A new page is made on each tap, so choosing the current item again loads
                        // it afresh.
                        this.PageSelection = new WebContentPage(newValue.Uri);
                        PageSelectionChanged?.Invoke(newValue.Key, this.PageSelection);
                        break;
                    }
            }
        }

        void Logout_Clicked(object sender, EventArgs e)
        {
            // reload app data using backend refresh request
            DependencyService.Get<ElleVexService>().InvokeLoadAppData(true, null, true);
        }

        void NativeLogin_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IDeviceService>().BeginNativeLogin();
        }
    }
}
