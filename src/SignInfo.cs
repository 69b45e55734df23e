/// <summary>
/// One day of the 30-day sign-in calendar: its reward, its state and the texts of the right board.
/// A ResourceType above 10000 is an item id; anything lower is a currency type.
/// </summary>
public class SignInfo
{
    public int Day;
    public DailySignTemplate Template;
    public int ResourceType;
    public int NumberOrHeroTID;
    public IconState State;

    public SignInfo(DailySignTemplate template, IconState state)
    {
        Template = template;
        Day = template.TemplateID;
        ResourceType = template.ResourceType;
        NumberOrHeroTID = template.Number;
        State = state;
    }

    public string RightBoardInfoTitleKey
    {
        get { return Template.TitleKey; }
    }

    /// <summary>
    /// The day number that fills the title.
    /// </summary>
    public string RightBoardInfoTitleParam
    {
        get { return Day.ToString(); }
    }

    public string RightBoardInfoKey
    {
        get { return Template.InfoKey; }
    }

    /// <summary>
    /// "r,g,b" in 0 to 255.
    /// </summary>
    public string ColorInfo
    {
        get { return Template.ColorInfo; }
    }
}
