/*
 * Fills one player row in a guild battle result: name, level, position, score, country flag, and
 * one kill icon per king and per sentry killed. Each call destroys the previous kill icons and
 * clones new ones from a hidden model, then repositions the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleInfoBody : MonoBehaviour
{
    public UILabel LabelPlayerName;
    public UILocalize LocalizePostion;
    public UILabel LabelScore;
    public UITable TableKill;
    public UISprite SpriteKillIconModel;
    public UISprite CountryFlag;
    public UILabel LabelLevel;

    List<UISprite> SpriteList = new List<UISprite>();

    public void InitInfo(EachPlayInfo epi)
    {
        // Appends 9999 minus the score, padded to four digits. For example, score 120 adds "9879",
        // so sorting rows by name in ascending order puts higher scores first.
        gameObject.name +=(9999-epi.Score).ToString().PadLeft(4, '0');
        LabelPlayerName.text = epi.PlayerName;
        LabelLevel.text = epi.PlayerLevel.ToString();
        // The position label uses the enum name of the position as its localization key.
        LocalizePostion.SetKey(((EGuildPostionType)epi.Position).ToString());
        LabelScore.text = epi.Score.ToString();
        CountryFlag.spriteName = GameApp.GetCountryName(epi.PlayerCountryFlag);
        SpriteKillIconModel.gameObject.SetActive(false);

        for(int i=0;i< SpriteList.Count;i++)
        {
            // Detached before Destroy so TableKill.Reposition ignores icons still waiting for
            // frame end.
            SpriteList[i].transform.parent = null;
          
                GameObject.Destroy(SpriteList[i].gameObject);
        }

        SpriteList.Clear();

       for(int i=0;i<epi.KillKingNum;i++)
        {
            UISprite icon = Instantiate<UISprite>(SpriteKillIconModel, SpriteKillIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = SpriteKillIconModel.transform.parent;
            icon.transform.localScale = SpriteKillIconModel.transform.localScale;
                // King kills use the icon of position template 1, and sentry kills at 897 use
                // template 4.
                icon.spriteName = GuildPositionTemplate.GetTemplate(1).Icon;
            icon.gameObject.SetActive(true);
                       

            SpriteList.Add(icon);
        }

        for(int i=0;i<epi.KillSentryNum;i++)
        {
            UISprite icon = Instantiate<UISprite>(SpriteKillIconModel, SpriteKillIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = SpriteKillIconModel.transform.parent;
            icon.transform.localScale = SpriteKillIconModel.transform.localScale;

            icon.spriteName = GuildPositionTemplate.GetTemplate(4).Icon;
            icon.gameObject.SetActive(true);


            SpriteList.Add(icon);
        }

        TableKill.Reposition();
    }
}
