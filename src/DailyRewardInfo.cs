using UnityEngine;

/// <summary>
/// One row of the 30-day sign-in calendar: the reward icon and amount, the day and the claimed and
/// claimable marks.
/// </summary>
public class DailyRewardInfo : MonoBehaviour
{
    public UISprite RewardIcon;
    public UILabel RewardNumber;
    public UILabel DayLabel;
    public GameObject GetedObj;
    public GameObject GetAbleObj;

    public SignInfo mInfo;

    public void UpdateShowInfo(SignInfo info)
    {
        mInfo = info;
        RewardIcon.spriteName = info.Template.Image;
        RewardNumber.text = info.NumberOrHeroTID.ToString();
        DayLabel.text = info.Day.ToString();
        GetedObj.SetActive(info.State == IconState.Geted);
        GetAbleObj.SetActive(info.State == IconState.GetAble);
    }
}
