/*
 * Shows one pending guild application: level, name, medals, elapsed time since applying and
 * country flag. Accept and reject both send the decision, hide the row and then update the guild
 * main panel.
 */
using UnityEngine;

public class GuildApplyIcon : MonoBehaviour
{
    public UILabel LabelLevel;
    public UILabel LabelName;
    public UILabel LabelMedal;
    public UILabel LabelApplyTime;
    public UIButton ButtonPass;
    public UIButton ButtonNo;
    public UISprite CountryFlag;

    GuildApply mGuildApply;

    void Start()
    {
        ButtonPass.onClick.Add(new EventDelegate(OnclickPass));
        ButtonNo.onClick.Add(new EventDelegate(OnclickNO));
    }

    public void InitIcon(GuildApply apply)
    {
        mGuildApply = apply;
        LabelLevel.text = apply.PlayerLevel + string.Empty;
        LabelName.text = apply.PlayerName;
        LabelMedal.text = apply.Medal + string.Empty;
        LabelApplyTime.text = GameWorld.GetTimeString(GameApp.GameSystemTime - apply.ApplyTime ,false);
        CountryFlag.spriteName = GameApp.GetCountryName(apply.CountryFlag);
    }

    void OnclickPass()
    {
        GameApp.GuildSystem.ApplyHandle(mGuildApply.PlayerId, true);
        gameObject.SetActive(false);

        GuildController guildController = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        // Accepting refreshes the application news, while rejecting at 625 hides it instead.
        guildController.GuildMainPanel.UpdateApplyNews();
    }

    void OnclickNO()
    {
        GameApp.GuildSystem.ApplyHandle(mGuildApply.PlayerId, false);
        gameObject.SetActive(false);

        GuildController guildController = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        guildController.GuildMainPanel.HideNews();
    }
}
