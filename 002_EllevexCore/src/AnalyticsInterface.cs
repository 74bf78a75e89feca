/*
 * Contract for reporting a named app page view to analytics.
 */
namespace Ellevex.Core
{
    public interface AnalyticsInterface
    {
        void Track_App_Page(string PageNameToTrack);
    }
}
