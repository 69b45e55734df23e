/*
 * Drives one country-flag toggle on the settings screen, taking its country code from the
 * GameObject's name. On two channel types it hides codes from 1 to 999, and on other channels it
 * hides codes above 1000. Turning the toggle on records the choice in the settings controller and
 * shows the confirm button, which is enabled only when the choice differs from the saved flag.
 */
using UnityEngine;

public class FlagChange : MonoBehaviour {
    public ECountryCode CountryFlag;
    void Start()
    {
        CountryFlag = (ECountryCode)GameApp.GetCountryId(name);

        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null)
            toggle.onChange.Add(new EventDelegate(OnChange));

        // Example: code 5 is hidden on those two channels but kept elsewhere. Code 1001 is kept on
        // those channels but hidden elsewhere. Code 0 stays visible on all channels.
        if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)
            {
                if ((int)CountryFlag < 1000 && (int)CountryFlag!= 0)
                {
                    this.gameObject.SetActive(false);
                }
            }
            else {
                if ((int)CountryFlag > 1000)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    private void OnDisable()
    {
        // Clears the toggle whenever the flag is hidden, so it never comes back already selected.
        GetComponent<UIToggle>().value = false;
    }
    private void OnChange()
    {
        // onChange fires for both on and off; only switching on records a choice.
        if (GetComponent<UIToggle>().value)
        {
            
            SettingController setting = (SettingController)GameApp.GameGui.GetUI(EUiPanel.Setting);
            setting.FlagCountryNumber = (int)CountryFlag;
            // The confirm button's enabled state and greyed atlas are set only when its window is
            // first shown; later toggles while it is open change only FlagCountryNumber.
            if (!setting.WindowTwoButton.activeSelf)
            {
                setting.WindowTwoButton.SetActive(true);//确定按钮显示
                if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)
                    {
                    // Overrides the confirmation text for this key on these channels.
                    Localization.ReSet("FlagChangeUI_ConfirmPerson", "该操作只能选择一次,请谨慎操作!");
                }
            
                setting.ComfireButton.enabled = (setting.FlagCountryNumber != LocalSaved.Instance.Flag);
              
                UISprite borrowsprite = setting.ComfireButton.GetComponent<UISprite>();
                if (setting.FlagCountryNumber == LocalSaved.Instance.Flag)
                {
                    borrowsprite.atlas = GameGui.AtlasToGray(borrowsprite.atlas);
                }
                else
                {
                    borrowsprite.atlas = GameGui.AtlasBack(borrowsprite.atlas);
                }
            }
        }
    }
}
