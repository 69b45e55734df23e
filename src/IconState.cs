/// <summary>
/// State of one day of the 30-day sign-in calendar.
/// </summary>
public enum IconState
{
    UnGetAble = 0,
    GetAble = 1,
    Geted = 2,
}
