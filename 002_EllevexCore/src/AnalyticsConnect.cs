/*
 * Forwards a page name to the AnalyticsInterface implementation that DependencyService resolves
 * for the running platform.
 */
using Xamarin.Forms;

namespace Ellevex.Core{
	public class AnalyticsConnect{

		public AnalyticsConnect()
		{
		}

		public static void Track_App_Page(string PageNameToTrack){
			DependencyService.Get<AnalyticsInterface>().Track_App_Page(PageNameToTrack);
		}

	}
}
