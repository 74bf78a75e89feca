using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ElleVex.Common.Resx
{
	/// <summary>
	/// Strongly typed access to AppResources.resx (manifest name ElleVex.Common.Resx.AppResources).
	/// </summary>
	public class AppResources
	{
		static ResourceManager resourceManager;

		public static ResourceManager ResourceManager {
			get {
				if (resourceManager == null)
					resourceManager = new ResourceManager("ElleVex.Common.Resx.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
				return resourceManager;
			}
		}

		public static CultureInfo Culture { get; set; }

		public static string AppName {
			get { return ResourceManager.GetString("AppName", Culture); }
		}

		public static string PushNotificationInAppAlertViewButtonTitle {
			get { return ResourceManager.GetString("PushNotificationInAppAlertViewButtonTitle", Culture); }
		}

		public static string PushNotificationInAppAlertCancelButtonTitle {
			get { return ResourceManager.GetString("PushNotificationInAppAlertCancelButtonTitle", Culture); }
		}

		public static string WebBrowserShareActionSheetOpenInSafariBrowserButtonTitle {
			get { return ResourceManager.GetString("WebBrowserShareActionSheetOpenInSafariBrowserButtonTitle", Culture); }
		}

		public static string WebBrowserShareActionSheetOpenInExternalBrowserButtonTitle {
			get { return ResourceManager.GetString("WebBrowserShareActionSheetOpenInExternalBrowserButtonTitle", Culture); }
		}

		public static string WebBrowserShareActionSheetCancelButtonTitle {
			get { return ResourceManager.GetString("WebBrowserShareActionSheetCancelButtonTitle", Culture); }
		}
	}
}
