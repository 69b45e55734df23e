using UnityEngine;

/// <summary>
/// One invite reward row of the friends panel: the reward level and its claim button.
/// </summary>
public class KakaoFriendRewardItem : MonoBehaviour
{
    public int level;
    public UIButton getRewardButton;

    /// <summary>
    /// Clears the row before it goes back to the pool.
    /// </summary>
    public void Reset()
    {
        level = 0;
        if (getRewardButton != null)
        {
            getRewardButton.gameObject.SetActive(true);
        }
    }
}
