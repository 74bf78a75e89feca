/*
 * Drawer entry built from a menu item. A null Uri marks it as dimmed and not tappable.
 */
using System;
using ElleVex.Common.Models;

namespace ElleVex.Common.ViewModels
{
	public class DrawerItemViewModel : CellViewModel
	{
		/// <summary>
		/// Key dereferences Uri, so it can be read only when Uri is non-null.
		/// </summary>
		public string Key {
			get { return this.Uri.AbsoluteUri; }
		}

		public Uri Uri { get; set; }

		public MenuItemType Type { get; set; }

		public Uri IconUri { get; set; }

		public double Opacity { get; set; }

		public bool IsEnabled { get; set; }

		public DrawerItemViewModel (Uri uri, MenuItemType type, string title, Uri iconUri)
		{
			Uri = uri;
			Type = type;
			Title = title;
			IconUri = iconUri;

			// A null Uri gives opacity 0.4 and IsEnabled false. Otherwise the entry is fully
			// opaque and enabled.
			Opacity = Uri == null ? 0.4 : 1;
			IsEnabled = Uri != null;
		}
	}
}
