// Stand-in for Microsoft.AppCenter.Analytics: events are written to the error log, not sent.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name)
        {
            AppCenter.Log($"event: {name}");
        }
    }
}
