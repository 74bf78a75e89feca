using Ellevex.Core;
using Microsoft.AppCenter.Analytics;

namespace ElleVex.Droid.Services
{
    /// <summary>
    /// Reports each page that the city-guide screens name as an analytics event of that name.
    /// </summary>
    public class AnalyticsService : AnalyticsInterface
    {
        public void Track_App_Page(string PageNameToTrack)
        {
            Analytics.TrackEvent(PageNameToTrack);
        }
    }
}
