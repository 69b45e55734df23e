/*
 * Lets the player enter a nickname and submit a rename. BeforeShow resets the warnings, marks name
 * making as started, prefills a DefaultName attribute and shows the rename price. Every edit and
 * the confirm click run CheckNickName, which hides all warnings and then tests, in order, a
 * pending name-used flag, the length limit, forbidden characters, the word filter and an empty or
 * placeholder value, greying out and disabling the confirm button on the first failure. A passing
 * check restores the button. The server's name-used answer arrives as mNameUsedTips == -1, which
 * PresentData and CheckNickName both consume by resetting it to 0.
 */
using System;
using UnityEngine;

public class InputUserNameController : GuiController {
    public UIButton                     Confirm;
    public UIInput                      NickName;
    public UILabel                      Tips;

    public GameObject                   NameUsed;
    public GameObject                   NameCannotUse;
    public GameObject                   ChangeNameFree;
    public UISprite                     ChangeNameResType;
    public UILabel                      ChangeNameResValue;
    public GameObject                   LengthInvalid;

    /// <summary>
    /// Compared against ChatSystem.CalculateInputCharacterCount, not string length; a count of
    /// exactly 20 passes.
    /// </summary>
    private readonly int                mMaxLen = 20;

    public void Start() {
        Confirm.onClick.Add(new EventDelegate(this.OnClickOk));
        NickName.onChange.Add(new EventDelegate(this.OnNameChange));
    }

    #region GuiController Method
    public override void BeforeShow() {
        GameApp.GameGui.OpenedUI(this.gameObject);

        NameUsed.SetActive(false);
        NameCannotUse.SetActive(false);

        // 开始制定角色名了
        if (!GAController.Instance.IsStartMakeName) {
            GAController.Instance.IsStartMakeName = true;
        }

        // The prefill happens only when the DefaultName attribute exists and is non-empty;
        // otherwise the input keeps its current value.
        if (Attribute.Contains("DefaultName") && Attribute.String("DefaultName",new object[0]).Length>0) {
            NickName.value = Attribute.String("DefaultName",new object[0]);
        }

        // RefreshChangeName runs before CheckNickName so both the price and the button state are
        // current when the panel appears.
        RefreshChangeName();
        CheckNickName();
    }

    public override void PresentData(float elapsed) {
        // 更改名字的时候用来刷新界面的，服务器更名成功或者name重复了会服务器会返回一个结构
        if (GameApp.AccountSystem.mNameUsedTips == -1) {
            NameUsed.SetActive(true);
            // Reset to 0 at once so each server answer shows the warning a single time instead of
            // re-triggering every frame.
            GameApp.AccountSystem.mNameUsedTips = 0;
        }
    }

	public override void BeforeHidden () { GameApp.GameGui.ClosedUI ( gameObject ); }
    public override bool ReturnBack() {
        GameApp.GameGui.CloseUI(EUiPanel.InputUserName);
        return true;
    }
    #endregion

    private bool NameCheckUp(string name) {
        // Returns false at the first forbidden substring and writes it, or Space Key for spaces,
        // into Tips; CheckNickName then shows the Tips parent.
        if (name.IndexOf ( "\'" ) >= 0) {
            Tips.text = "'";
            return false;
        }

        if (name.IndexOf ( "," ) >= 0) {
            Tips.text = ",";
            return false;
        }

        if (name.IndexOf ( "\"" ) >= 0) {
            Tips.text = "\"";
            return false;
        }

        if (name.IndexOf ( " " ) >= 0) {
            Tips.text = "Space Key";
            return false;
        }

        if (name.IndexOf ( "\\" ) >= 0) {
            Tips.text = "\\";
            return false;
        }

        // The full-width space is caught separately from the ASCII space and reported with the
        // same tip.
        if (name.IndexOf ( "　" ) >= 0) {
            Tips.text = "Space Key";
            return false;
        }

        // Only a doubled hyphen is rejected; a single hyphen passes.
        if (name.IndexOf ( "--" ) >= 0) {
            Tips.text = "--";
            return false;
        }

        if (name.IndexOf ( "*" ) >= 0) {
            Tips.text = "*";
            return false;
        }
        if (name.IndexOf ( "^" ) >= 0) {
            Tips.text = "^";
            return false;
        }

        if (name.IndexOf ( "~" ) >= 0) {
            Tips.text = "~";
            return false;
        }
        return true;
    }

    #region Button Event
    private void OnClickOk() {
        // The name is rechecked on click, since a server reply may have set the name-used flag
        // after the last edit.
        if (!this.CheckNickName()){
            return;
        }

        // The rename request goes to the account system only when FBController.isConnect is false.
        if (!FBController.isConnect) {
            GameApp.AccountSystem.ChangeName(NickName.value);
        } else {
        }
    }

    private void OnNameChange() {
        this.CheckNickName();
    }

    private bool CheckNickName() {
        // All warnings are hidden first so only the failing check's warning stays visible.
        Tips.transform.parent.gameObject.SetActive(false);
        NameCannotUse.SetActive(false);
        NameUsed.SetActive(false);
        LengthInvalid.SetActive(false);

        // A name-used flag left by the server is consumed here as well, so it blocks one check and
        // then clears.
        if (GameApp.AccountSystem.mNameUsedTips == -1) // 临时处理 聊天没有返回值
        {
            NameUsed.SetActive(true);
            GameApp.AccountSystem.mNameUsedTips = 0;
            DisableConfirmButton();
            return false;
        }

        // Check order decides which warning shows, e.g. a name counting over 20 that also holds a
        // comma shows only the length warning.
        if(!IsValidLen) {
            LengthInvalid.SetActive(true);
	        DisableConfirmButton();
            return false;
        }

        if (!NameCheckUp(NickName.value)) {
            Tips.transform.parent.gameObject.SetActive(true);
            DisableConfirmButton();
            return false;
        }

        if (!WordsFilter.CheckWords(NickName.value,false)) {
            NameCannotUse.SetActive(true);
            DisableConfirmButton();
            return false;
        }

        // An empty input or the localized inputname text fails without a warning; only the button
        // is disabled.
        if (NickName.value.Length == 0 || NickName.value.Equals(Localization.Get("inputname")))
        {
            DisableConfirmButton();
            return false;
        }

        EnableConfirmButton();
        return true;
    }

    private void EnableConfirmButton() {
        // The sprite's atlas is swapped through GameGui.AtlasBack or AtlasToGray so the button's
        // look matches isEnabled.
        UIAtlas atlas = Confirm.transform.GetComponent<UISprite>().atlas;
        Confirm.transform.GetComponent<UISprite>().atlas = GameGui.AtlasBack(atlas);
        Confirm.isEnabled = true;
    }

    private void DisableConfirmButton() {
        UIAtlas atlas = Confirm.transform.GetComponent<UISprite>().atlas;
        Confirm.transform.GetComponent<UISprite>().atlas = GameGui.AtlasToGray(atlas);
        Confirm.isEnabled = false;
    }

    #endregion

    #region Data

    private int NickNameLen {
        get {
            return ChatSystem.CalculateInputCharacterCount(NickName.value);
        }
    }

    private bool IsValidLen {
        get {
            return NickNameLen <= mMaxLen;
        }
    }

    private void RefreshChangeName() {
        // A Cost of 0 shows the free marker and hides the resource icon and amount; the icon's
        // sprite name is the ECurrencyType name of CostType and is set even when hidden.
        AccountSystem.RenameCost cost = GameApp.AccountSystem.GetChangeNameCost();
        bool bFree = (cost.Cost == 0);
        ChangeNameFree.SetActive(bFree);
        ChangeNameResType.gameObject.SetActive(!bFree);
        ChangeNameResValue.gameObject.SetActive(!bFree);

        ChangeNameResType.spriteName = ((ECurrencyType)cost.CostType).ToString();
        ChangeNameResValue.text = cost.Cost.ToString();
    }

    #endregion
}
