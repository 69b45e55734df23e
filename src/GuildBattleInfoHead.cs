/*
 * Holds the header widgets of a guild battle summary and has no logic of its own.
 */
using UnityEngine;

public class GuildBattleInfoHead : MonoBehaviour
{
    public UILabel LabelName;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelScore;
    public UISprite CountryFlag;
}
