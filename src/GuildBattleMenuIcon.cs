/*
 * Fills a guild's entry in the battle menu: score, name, banner and country flag.
 */
using UnityEngine;

public class GuildBattleMenuIcon : MonoBehaviour
{
    public UILabel LabelGuildScore;
    public UILabel LabelGuildName;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UISprite CountryFlag;

    public void InitInfo(int score, string name, int[] flagIds, int countryFlag)
    {
        LabelGuildScore.text = score + string.Empty;
        LabelGuildName.text = name;
        // flagIds needs at least four entries: banner background, its colour, emblem and the
        // emblem's colour, in that order.
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(flagIds[0]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(flagIds[1]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(flagIds[2]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(flagIds[3]).Color;
        CountryFlag.spriteName = GameApp.GetCountryName(countryFlag);
    }
}
