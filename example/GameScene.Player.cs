using UnityEngine;

/// <summary>
/// The player's area of the scene: the visit screen and the confirm windows of crystal spending,
/// which the first commit opens and has no class for, the VIP window's card model, and the
/// settings' switches, which are toggles.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutPlayer(GameObject panelRoot)
    {
        foreach (EUiPanel plain in new[] { EUiPanel.Visit, EUiPanel.WindowUseCrystal, EUiPanel.WindowGetCrystal })
        {
            if (panelRoot.transform.Find(plain.ToString()) == null)
            {
                GameObject panel = Child(panelRoot, plain.ToString());
                panel.SetActive(false);
                panel.AddComponent<GuiController>();
            }
        }
        // A VIP card is a coloured sprite, greyed for the levels that are not the player's.
        VIPController vip = panelRoot.transform.Find(EUiPanel.VIP.ToString()).GetComponent<VIPController>();
        vip.VIPIconModel = Child(vip.gameObject, "VIPIconModel").AddComponent<VIPIcon>();
        vip.VIPIconModel.gameObject.AddComponent<UISprite>().atlas = GameGui.NGUI;
        SettingController setting = panelRoot.transform.Find(EUiPanel.Setting.ToString()).GetComponent<SettingController>();
        setting.replayKitButton = Child(setting.gameObject, "replayKitButton").AddComponent<UIButton>();
        setting.replayKitButton.gameObject.AddComponent<UIToggle>();
        setting.BattleFxButton = Child(setting.gameObject, "BattleFxButton").AddComponent<UIButton>();
        setting.BattleFxButton.gameObject.AddComponent<UIToggle>();
    }
}
