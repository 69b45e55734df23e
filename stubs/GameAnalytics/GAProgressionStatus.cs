// Stand-in for the GameAnalytics SDK's progression states.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3,
    }
}
