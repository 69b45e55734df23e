// Stand-in for the GameAnalytics SDK's resource flow kinds.
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2,
    }
}
