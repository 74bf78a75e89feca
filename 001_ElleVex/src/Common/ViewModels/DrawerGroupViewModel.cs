/*
 * Holds one group of drawer menu items as an observable list, tagged with a string key.
 */
namespace ElleVex.Common.ViewModels
{
    using System.Collections.ObjectModel;

    public class DrawerGroupViewModel : ObservableCollection<DrawerItemViewModel>
    {
        public string Key { get; }

        public DrawerGroupViewModel(string key)
        {
            this.Key = key;
        }
    }
}
