/*
 * Holds the widgets for one row of the guild member challenge ranking and passes clicks on the
 * row's button to a callback. The button is wired once in Awake. Whoever fills the row sets
 * playerId and abourtHandler, and Reset clears both so a reused row does not fire an old handler.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// 军团成员切磋挑战排行信息
/// </summary>
public class GuildMemberChallengeRankInfo : MonoBehaviour
{
    /// <summary>
    /// 排名
    /// </summary>
    public UILabel rankLabel;

    /// <summary>
    /// 等级
    /// </summary>
    public UILabel levelLabel;

    /// <summary>
    /// 国家旗帜
    /// </summary>
    public UISprite countryFlagSprite;

    /// <summary>
    /// 挑战方向
    /// </summary>
    public UISprite directionIconSprite;

    /// <summary>
    /// 名称
    /// </summary>
    public UILabel nameLabel;

    /// <summary>
    /// 场次
    /// </summary>
    public UILabel battleNumLabel;

    /// <summary>
    /// 攻数
    /// </summary>
    public UILabel attackPercentLabel;

    /// <summary>
    /// 守数
    /// </summary>
    public UILabel defencePercentLabel;

    public UILabel battlePointLabel;

    public UIButton abourtButton;


    /// <summary>
    /// 玩家id
    /// </summary>
    [HideInInspector]
    public int playerId;

    public Action<GuildMemberChallengeRankInfo> abourtHandler;

    private Transform m_cachedTransform;
    /// <summary>
    /// Reads transform on first access and returns the stored reference after that; if the stored
    /// reference compares equal to null, it is fetched again.
    /// </summary>
    public Transform CachedTransform
    {
        get
        {
            if (null == m_cachedTransform)
            {
                m_cachedTransform = transform;
            }
            return m_cachedTransform;
        }
    }

    void Awake()
    {
        // The button is optional, and a row without one gets no click wiring.
        if (null != abourtButton)
        {
            abourtButton.onClick.Add(new EventDelegate(OnClickAbourtButton));
        }
    }

    void OnClickAbourtButton()
    {
        // Clicks are ignored when no handler is assigned.
        if (null != abourtHandler)
        {
            abourtHandler(this);
        }
    }

    public void Reset()
    {
        // Only the id and the callback are cleared; labels and sprites keep their last values
        // until the row is filled again.
        playerId = 0;
        abourtHandler = null;
    }
}
