/*
 * Holds the app's shared look as static read-only values: the brand typeface, colors and icon
 * image file names. Pages and controls read these fields instead of repeating literals. Some
 * values are derived from others, so they are set in declaration order. The icon names come in
 * enabled and disabled pairs so a toolbar can show either state.
 */
using Xamarin.Forms;

namespace ElleVex.Common
{
	public static class AppStyle
	{
		/// <summary>
		/// The universal typeface for the brand
		/// </summary>
		public static readonly string BrandFontFamily = "Roboto Condensed";


		/// <summary>
		/// The main color of the brand. Used as a background color almost everywhere.
		/// </summary>
		public static readonly Color BrandColorPrimary = Color.FromHex("#00aeef");

		/// <summary>
		/// The highlight color
		/// </summary>
		public static readonly Color BrandColorWhite = Color.White;


		/// <summary>
		/// Derived from the brand values above, so changing BrandColorPrimary or BrandColorWhite
		/// also changes the bar. This works because static initializers run in textual order, and
		/// the brand fields are declared first.
		/// </summary>
		public static readonly Color BarBackgroundColor = BrandColorPrimary;

		public static readonly Color BarTextColor = BrandColorWhite;

		/// <summary>
		/// These are image file names resolved by the platform, not URLs. Renaming a bundled image
		/// means changing its string here.
		/// </summary>
		public static readonly string DrawerIconSource = "drawer.png";

		public static readonly string CloseIconSource = "ic_close_white.png";

		public static readonly string SearchIconSource = "ic_search_white.png";

		/// <summary>
		/// Each navigation and share action has an enabled and a disabled image, so the icon can
		/// swap as the action becomes available.
		/// </summary>
		public static readonly string BackEnabledIconSource = "ic_navigate_before.png";

		public static readonly string BackDisabledIconSource = "ic_navigate_before_disabled.png";

		public static readonly string ForwardEnabledIconSource = "ic_navigate_next.png";

		public static readonly string ForwardDisabledIconSource = "ic_navigate_next_disabled.png";

		public static readonly string ShareEnabledIconSource = "ic_share.png";

		public static readonly string ShareDisabledIconSource = "ic_share_disabled.png";

		/// <summary>
		/// The dark shades below are used for the in-app browser bar and the drawer menu, separate
		/// from the brand colors.
		/// </summary>
		public static readonly Color WebBrowserBarBackgroundColor = Color.FromHex("#191919");

		public static readonly Color MenuBackgroundColor = Color.FromHex("#111111");

		public static readonly Color MenuSearchTextColor = Color.FromHex("#cdcdcd");

		public static readonly Color MenuSearchPlaceHolderTextColor = Color.FromHex("#747474");

		public static readonly Color MenuItemTextColor = Color.FromHex("#cdcdcd");

		public static readonly Color MenuSeparatorLineColor = Color.FromHex("#292929");
		/// <summary>
		/// A fixed local icon for menu entries.
		/// </summary>
		public static readonly string DummyMenuItemIconSource = "ic_star_rate_white.png";
	}
}
