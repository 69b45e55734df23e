/// <summary>
/// The daily medal gift: how many medals it gives today and whether it has been taken.
/// </summary>
public class DailyMedalGift
{
    public int mMedal;

    public bool mIsGet;
}
