/// <summary>
/// State of a daily quest reward tier, saved as its number in the quest status string.
/// </summary>
public enum EDailyQuestState
{
    UnFinish = 0,
    UnGet = 1,
    WasGet = 2,
}
