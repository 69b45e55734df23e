/*
 * Runs a curtain for switching maps: it fades a light sprite in, runs one load step for the chosen
 * destination while the view is covered, waits, then fades out and closes itself. BeforeShow picks
 * the load action from the BattleType attribute, then starts the forward alpha tween and a camera
 * zoom. The tween's finish callback runs that action once, and the action sets mIsWait.
 * PresentData counts mWaitTime down, then starts the reverse tween and a second zoom, and the next
 * finish closes this panel and the BoxCollider panel.
 */
using UnityEngine;
using System;
public class CurtainMapController : GuiController
{
    public UISprite SpriteLight;
    /// <summary>
    /// Set only when the reverse fade starts, so the next tween finish closes the panels instead of
    /// loading.
    /// </summary>
    private bool mIsCheckOpen = false;
    /// <summary>
    /// Set in BeforeShow so the first tween finish, the end of the forward fade, runs mActionClose.
    /// </summary>
    private bool mIsCheckClose = false;
    /// <summary>
    /// Runs once on the forward fade's finish and is cleared afterwards, so a later finish cannot
    /// load twice.
    /// </summary>
    System.Action mActionClose;
    /// <summary>
    /// Only the guild battle path sets this. Other types keep the last value, which is zero or
    /// already spent, so their wait ends on the first PresentData frame.
    /// </summary>
    float mWaitTime;
    bool mIsWait = false;
    /// <summary>
    /// Target orthographic size for a castle return. It defaults to 50, and SetOrthSize can change
    /// it before the curtain opens.
    /// </summary>
    float mDefineSize = 50f;
    void Awake()
    {
        // One handler serves both fade directions, and the two check flags decide what it does.
        SpriteLight.gameObject.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(OnTweenAlphaFinished));
    }
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        var type = (ECurtainType)Attribute.Int("BattleType");
        GameApp.GameGui.CloseUI(EUiPanel.Chat);
        switch (type)
        {
            case ECurtainType.ToCastle:
                mActionClose = LoadToCastle;
                mIsDefineSize = true;
                break;
            case ECurtainType.ToPVEMap:
                mActionClose = LoadToPVEMap;
                break;
            case ECurtainType.ToGuildBattleMap:
                mWaitTime = 0.5f;
                mActionClose = LoadToGuildBattleMap;
                break;
        }
        mIsCheckClose = true;
        SpriteLight.gameObject.GetComponent<TweenAlpha>().PlayForward();
        GameApp.GameGui.OpenUI(EUiPanel.BoxCollider);
        TweenOrthoSize.Begin(Camera.main.gameObject, 1, 100);
    }
    /// <summary>
    /// Set only for ToCastle and cleared once used, so other types fall back to size 80.
    /// </summary>
    bool mIsDefineSize = false;
    public override void PresentData(float elapsed)
    {
        if (mIsWait)
        {
            // Decrements and tests in one step. With 0.5 left and frames of 0.2, the third frame
            // reaches -0.1 and lifts the curtain.
            if ((mWaitTime -= elapsed) <= 0f)
            {
                mIsWait = false;
                mIsCheckOpen = true;
                SpriteLight.gameObject.GetComponent<TweenAlpha>().PlayReverse();
                if (mIsDefineSize)
                {
                    mIsDefineSize = false;
                    TweenOrthoSize.Begin(Camera.main.gameObject, 1, mDefineSize);
                }
                else
                {
                    TweenOrthoSize.Begin(Camera.main.gameObject, 1, 80);
                }
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Does not close the panel, which closes only from OnTweenAlphaFinished after the reverse
    /// fade.
    /// </summary>
    public override bool ReturnBack()
    {
        return true;
    }

    void OnTweenAlphaFinished()
    {
        if (mIsCheckOpen)
        {
            GameApp.GameGui.CloseUI(EUiPanel.CurtainMap);
            GameApp.GameGui.CloseUI(EUiPanel.BoxCollider);
            mIsCheckOpen = false;
        }
        if (mIsCheckClose)
        {
            if (mActionClose != null)
            {
                mActionClose();
                mActionClose = null;
            }
            mIsCheckClose = false;
        }
    }
    void LoadToCastle()
    {
        int backType = Attribute.Int("BackType");
        if (backType == 1)//Pve
        {
            GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            GameApp.GameGui.OpenDynamicPanel();
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        }
        else//GuildBattle 
        {
            GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
            GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();

            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenDynamicPanel();
        }
        // Runs after the old map and menus are hidden, while the curtain still covers the view.
        Resources.UnloadUnusedAssets();
        mIsWait = true;
    }

    void LoadToPVEMap()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.BuildOKorNo);
        GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
        GameApp.GameGui.OnSaveFacilityNewLocation();
        if (GameApp.GuildSystem.PveLevelManager != null)
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
        mIsWait = true;
    }
    void LoadToGuildBattleMap()
    {
        // The map is shown from the callback handed to CheckLordWarInfo, not directly here.
        // mIsWait below is set without waiting for that callback.
        GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId,
            () =>
            {
                GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
            });
        if (GameApp.GuildSystem.UnionActivityControl.IsFirstIn)
        {
            GameApp.GameGui.OpenUI(EUiPanel.GuildBattleHelp);
            GameApp.GuildSystem.UnionActivityControl.IsFirstIn = false;
        }
        mIsWait = true;
    }
    public void SetOrthSize(float size)
    {
        mDefineSize = size;
    }
}
