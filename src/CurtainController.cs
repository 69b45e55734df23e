/*
 * Runs a full-screen curtain transition between game scenes. A close animation covers the screen,
 * then a loader chosen from the BattleType attribute swaps panels, towns and battles, and an open
 * animation reveals the result. BeforeShow picks the curtain animation, a random tip and the
 * loader, then starts the close clip while zooming the main camera out. PresentData is polled with
 * elapsed time and steps through three flags: when the close clip stops it runs the loader once,
 * most loaders set mIsWait (directly or from a callback), and when the wait ends the open clip
 * plays while the camera zooms back in. When the open clip stops, the Curtain and BoxCollider
 * panels are closed; the BattleNG path skips the close clip and the wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Panel controller whose BeforeShow starts the transition and whose PresentData drives it frame by
/// frame; the Load* loaders do the scene switch and signal back only through mIsWait.
/// </summary>
public class CurtainController : GuiController
{
    /// <summary>
    /// Default curtain animation; it must hold clips named "Close" and "Open", which BeforeShow and
    /// PresentData play by name.
    /// </summary>
    public Animation AnimationLoad;
    /// <summary>
    /// Curtain animation used in place of AnimationLoad while the Halloween theme buff is active.
    /// </summary>
    public Animation AnimationLoad1;
    /// <summary>
    /// The curtain chosen in BeforeShow; every later play and IsPlaying check goes through this
    /// field, so it must be set before PresentData runs.
    /// </summary>
    Animation Load;

    /// <summary>
    /// Full-screen sprite whose TweenAlpha runs forward from black as the curtain closes and in
    /// reverse from white as it opens.
    /// </summary>
    public UISprite SpriteLight;

    public UILocalize LocalizeTips;
    /// <summary>
    /// Localization keys for the loading tip; one is picked at random on each showing, so the list
    /// must not be empty or the index 0 lookup fails.
    /// </summary>
    public List<string> TipsKeys = new List<string>();

    /// <summary>
    /// Set once the open clip has been started (or at once for BattleNG); PresentData then closes
    /// the panels as soon as "Open" is no longer playing.
    /// </summary>
    bool mIsCheckOpen = false;
    /// <summary>
    /// Set while the close clip runs; when it stops, PresentData invokes mActionClose.
    /// </summary>
    bool mIsCheckClose = false;

    /// <summary>
    /// Loader picked from the curtain type; PresentData runs it at most once and then clears it to
    /// null.
    /// </summary>
    Action mActionClose;
    /// <summary>
    /// Seconds to hold the closed curtain after a loader finishes. Only the go-home loaders set it
    /// (to 2); the others reuse the leftover value, which after one countdown is zero or below, so
    /// their open starts on the next PresentData call.
    /// </summary>
    float mWaitTime;
    /// <summary>
    /// Set by a loader when the new scene is ready; starts the countdown in PresentData.
    /// </summary>
    bool mIsWait;

    /// <summary>
    /// Orthographic size the camera zooms back to when mIsDefineSize is set. It is not reset
    /// between showings, so a value from SetOrthSize or the 120 override carries over to later
    /// transitions.
    /// </summary>
    float mDefineSize = 50f;
    /// <summary>
    /// Chooses between the mDefineSize zoom and the fixed 80 zoom on open. It is cleared only when
    /// the wait ends, so the types that never set it rely on it being false from the previous
    /// transition.
    /// </summary>
    bool mIsDefineSize = false;

    public CurtainController() { }

    void Start()
    {
    }

    /// <summary>
    /// Prepares a new transition: it hides both curtains, shows the themed one, picks a tip, stops
    /// the music, and maps the BattleType attribute to a loader.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        AnimationLoad1.gameObject.SetActive(false);
        AnimationLoad.gameObject.SetActive(false);

        // The theme is read once here; Load then stays fixed for the rest of this transition.
        if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Halloween)
        {
            Load = AnimationLoad1;
        }
        else
        {
            Load = AnimationLoad;
        }

        Load.gameObject.SetActive(true);

        // Random.Range with int bounds excludes the upper bound, so with 3 keys the index is 0, 1
        // or 2.
        LocalizeTips.SetKey(TipsKeys[UnityEngine.Random.Range(0, TipsKeys.Count)]);

        GameApp.StopMusic();

        // BattleType is an int attribute cast to ECurtainType; PresentData reads the same key
        // again when the curtain opens.
        ECurtainType type = (ECurtainType)Attribute.Int("BattleType");
        GameApp.GameGui.CloseUI(EUiPanel.Chat);

        // Most types also set mIsDefineSize so the camera returns to mDefineSize; ToPVEMap,
        // ToGuildBattleMap and FriendAttack leave it as it was and open to size 80. A type with no
        // case leaves mActionClose unchanged, usually null after the last run.
        switch (type)
        {
            case ECurtainType.BattleOnline:
                mActionClose = LoadBattleOnline;
                mIsDefineSize = true;
                break;
            case ECurtainType.BattleNpc:
                mActionClose = LoadBattleNpc;
                mIsDefineSize = true;
                break;
            case ECurtainType.CombatGoHome:
                mActionClose = LoadCombatGoHome;
                mIsDefineSize = true;
                break;
            case ECurtainType.CombatEndGoHome:
                mActionClose = LoadCombatEndGoHome;
                mIsDefineSize = true;
                break;
            case ECurtainType.Replay:
                mActionClose = LoadReplay;
                mIsDefineSize = true;
                break;
            case ECurtainType.ReplayEndNow:
                mActionClose = LoadReplayEndNow;
                mIsDefineSize = true;
                break;
            case ECurtainType.ReplayEnd:
                mActionClose = LoadReplayEnd;
                mIsDefineSize = true;
                break;
            case ECurtainType.ReplayNow:
                mActionClose = LoadReplayNow;
                mIsDefineSize = true;
                break;
            case ECurtainType.BattleNG:
                mActionClose = LoadBattleNG;
                mIsDefineSize = true;
                break;
            case ECurtainType.Visit:
                mActionClose = LoadVisit;
                mIsDefineSize = true;
                break;
            case ECurtainType.VisitGoHome:
                mActionClose = LoadVisitGoHome;
                mIsDefineSize = true;
                break;
            case ECurtainType.Revenge:
                mActionClose = LoadRevenge;
                mIsDefineSize = true;
                break;
            case ECurtainType.CastleIntrude:
                mActionClose = LoadCastleIntrude;
                mIsDefineSize = true;
                break;
            case ECurtainType.DomainBattle:
                mActionClose = LoadDomainBattle;
                mIsDefineSize = true;
                break;
            case ECurtainType.ToCastle:
                mActionClose = LoadToCastle;
                mIsDefineSize = true;
                break;
            case ECurtainType.ToPVEMap:
                mActionClose = LoadToPVEMap;
                break;
            case ECurtainType.ToGuildBattleMap:
                mActionClose = LoadToGuildBattleMap;
                break;
            case ECurtainType.ChallengeJim:
                mActionClose = LoadChallengeJim;
                mIsDefineSize = true;
                break;
            case ECurtainType.ChallengeSamHero:
                mActionClose = LoadChallengeSamHero;
                mIsDefineSize = true;
                break;
            case ECurtainType.GuildInternalChallenge:
                mActionClose = LoadGuildInternalChallenge;
                mIsDefineSize = true;
                break;
            case ECurtainType.ChallengeWorldBoss:
                mActionClose = LoadChallengeWorldBoss;
                mIsDefineSize = true;
                break;
            case ECurtainType.FriendAttack:
                mActionClose = LoadAttackFriend;
                break;
        }

        // BattleNG runs its loader right now, with no close clip, fade or zoom-out. It sets
        // mIsCheckOpen directly, because that loader never sets mIsWait.
        if (type == ECurtainType.BattleNG)
        {
            mActionClose();
            mIsCheckOpen = true;
        }
        else
        {
            // PlayNow starts the "Close" clip at once instead of after any clip already queued;
            // mIsCheckClose then polls for its end.
            Load.PlayQueued("Close", QueueMode.PlayNow);
            mIsCheckClose = true;

            // The sprite is set to black before its alpha tween runs forward, so the screen fades
            // toward black as the curtain closes.
            SpriteLight.color = Color.black;
            SpriteLight.GetComponent<TweenAlpha>().PlayForward();

            GameApp.GameGui.OpenUI(EUiPanel.BoxCollider);

            // Zooms the main camera out to orthographic size 100 over 1 second while the curtain
            // covers the scene.
            TweenOrthoSize.Begin(Camera.main.gameObject, 1f, 100f);
        }
    }

    /// <summary>
    /// Called with the seconds since the last call. The three blocks run in order each time: the
    /// wait countdown, the open-end check, and the close-end check.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        if (mIsWait)
        {
            // The subtraction is written back into mWaitTime; for example, a 2 s wait with 0.5 s
            // steps reaches 0 on the fourth call and starts the open.
            if ((mWaitTime -= elapsed) <= 0f)
            {
                Load.PlayQueued("Open", QueueMode.PlayNow);
                mIsWait = false;
                mIsCheckOpen = true;

                // Switching to white and reversing the same TweenAlpha fades the light out as the
                // curtain opens.
                SpriteLight.color = Color.white;
                SpriteLight.GetComponent<TweenAlpha>().PlayReverse();

                if (mIsDefineSize)
                {
                    mIsDefineSize = false;
                    // The BattleType attribute is read again here; for AttackFriendTown it
                    // overrides mDefineSize with 120, and that value then stays for later
                    // transitions.
                    if (Attribute.Int("BattleType") == (int)ECurtainType.AttackFriendTown)
                    {
                        mDefineSize = 120f;
                    }
                    TweenOrthoSize.Begin(Camera.main.gameObject, 1f, mDefineSize);
                }
                else
                {
                    TweenOrthoSize.Begin(Camera.main.gameObject, 1f, 80f);
                }
            }
        }

        if (mIsCheckOpen)
        {
            // This closes both the curtain panel and the BoxCollider panel opened in BeforeShow,
            // so the transition ends only after the open clip has finished.
            if (!Load.IsPlaying("Open"))
            {
                GameApp.GameGui.CloseUI(EUiPanel.Curtain);
                GameApp.GameGui.CloseUI(EUiPanel.BoxCollider);
                mIsCheckOpen = false;
            }
        }

        if (mIsCheckClose)
        {
            if (!Load.IsPlaying("Close"))
            {
                // The null check covers types that matched no case in BeforeShow; clearing the
                // field afterwards keeps the loader from running again on a later frame.
                if (mActionClose != null)
                {
                    mActionClose();
                    mActionClose = null;
                }

                mIsCheckClose = false;
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Returns true on every call and does nothing else.
    /// </summary>
    public override bool ReturnBack()
    {
        return true;
    }

    /// <summary>
    /// Online battle. PlayerId is optional and defaults to 0; the battle is entered only inside the
    /// SearchEnemy callback, so the curtain stays closed until that callback runs.
    /// </summary>
    void LoadBattleOnline()
    {
        int playerId = 0;
        if (Attribute.Contains("PlayerId"))
        {
            playerId = Attribute.Int("PlayerId");
        }

        GameApp.GameWorld.SearchEnemy((bool isSuccess) =>
        {
            if (isSuccess)
            {
                // The settlement comes from the player town before EnterBattle, which takes
                // mEnemyTown as the defender; that town has to be in place by the time this
                // callback runs.
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.Online);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.OpenUI(EUiPanel.Combat);
                GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();

                mIsWait = true;
            }
            else
            {
                XTable table = new XTable();
                table["Type"] = 1;
                // On search failure the curtain stays closed until the player confirms the dialog.
                // Only then is the gold the search took given back and the home town restored.
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table, delegate
                {
                    int goldNum = GameApp.GameWorld.SearchCost;
                    GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Gold, goldNum, true, "search_enemy_fail");
                    GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
                    GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                    GameApp.GameWorld.PlayerTown.ResetMonstersObject();
                    GameApp.PlayMusic("Music_Home");

                    mIsWait = true;
                });
            }
        }, playerId);
    }

    /// <summary>
    /// NPC level. The template's LevelType chooses the battle type: PlayerAttack maps to NpcAttack
    /// and every other value to NpcDefense. One heart is taken before the settlement starts, and
    /// mIsWait is set at once, with no callback.
    /// </summary>
    void LoadBattleNpc()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        LevelTemplate template = LevelTemplate.GetTemplate(Attribute.Int("TemplateId"));
        EBattleType type = template.LevelType == LevelType.PlayerAttack ? EBattleType.NpcAttack : EBattleType.NpcDefense;
        town.ReductHeart(1);
        BattleSettlement settlement = town.StartForBattle(type);

        // For an attack, the battle is entered only if mEnemyTown is set. The start request and
        // the panel switch below still happen when it is null.
        if (type == EBattleType.NpcAttack)
        {
            town = null;
            if (GameApp.GameWorld.mEnemyTown != null)
            {
                town = GameApp.GameWorld.mEnemyTown;
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, town, settlement, template);
            }
        }
        else
        {
            // For a defense, the player town is stored as mEnemyTown and passed as both attacker
            // and defender, with no template.
            GameApp.GameWorld.mEnemyTown = town;
            GameApp.BattleSystem.EnterBattle(town, town, settlement, null);
        }

        GameApp.GameWorld.PlayerTown.mNpcManager.SendStartPve(template.TemplateID, type);

        GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GuildSystem.PveLevelManager.HidePveLevel();
        GameApp.GameGui.OpenUI(EUiPanel.Combat);
        mIsWait = true;
    }

    /// <summary>
    /// Return from combat. BackType 1 goes to the main menu, 2 to the PVE menu, and any other value
    /// to the union activity map; the home town is made current in every case.
    /// </summary>
    void LoadCombatGoHome()
    {
        int type = Attribute.Int("BackType");

        if (type == 1)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        }
        else if (type == 2)
        {
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
        }
        else
        {
            GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
        }

        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
        // Monsters are reset only when returning to the main menu or the PVE menu, not for the
        // union activity map.
        if (type == 1 || type == 2)
        {
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        }

        // Effect prefabs are destroyed before the unused assets are unloaded, so the unload can
        // also release what those prefabs held.
        EffectControl.Instance.DestoryEffectPrefabs();
        Resources.UnloadUnusedAssets();
        GameApp.PlayMusic("Music_Home");

        // The curtain holds for 2 seconds after this loader before it opens.
        mWaitTime = 2f;
        mIsWait = true;
        if (type == 1)
        {
            GameApp.GameGui.OpenDynamicPanel();
        }
    }

    /// <summary>
    /// Return after a finished battle: the result is confirmed and the player town's settlement is
    /// cleared before the same BackType branching as LoadCombatGoHome.
    /// </summary>
    void LoadCombatEndGoHome()
    {
        GameApp.BattleSystem.ConfirmBattleResult();
        GameApp.GameGui.CloseUI(EUiPanel.CombatEnd);

        GameApp.GameWorld.PlayerTown.BattleSettlement = null;
        int type = Attribute.Int("BackType");

        if (type == 1)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        }
        else if (type == 2)
        {
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack
                    || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense)
            {
                // A zero star grade or a quit counts as a loss for an NPC level. The lose story
                // plays only when the current level's LoseStoryId is non-zero, and it reads the
                // first three LoseStoryContents entries, so such a level needs at least three.
                if (GameApp.BattleSystem.Context.Settlement.StarGrade == 0 || GameApp.BattleSystem.Context.Settlement.IsQuit)
                {
                    LevelTemplate levelTemplate = GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel;
                    if (levelTemplate.LoseStoryId != 0)
                    {
                        GameApp.GameGui.StoryController.StartStory(levelTemplate.LoseStoryId, null, levelTemplate.LoseStoryContents[0], levelTemplate.LoseStoryContents[1], levelTemplate.LoseStoryContents[2]);
                    }
                }
            }
        }
        else
        {
            GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
        }

        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
        if (type == 1 || type == 2)
        {
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        }

        EffectControl.Instance.DestoryEffectPrefabs();
        Resources.UnloadUnusedAssets();
        GameApp.PlayMusic("Music_Home");

        mWaitTime = 2f;
        mIsWait = true;
        if (type == 1)
        {
            GameApp.GameGui.OpenDynamicPanel();
        }
    }

    /// <summary>
    /// Starts playback of the current replay. Either way, mIsWait is set so the curtain opens.
    /// </summary>
    void LoadReplay()
    {
        bool isSuccess = false;
        if (!GameApp.GameWorld.PlayerTown.IsExpeditions)
        {
            GameApp.GameWorld.PlayerTown.IsExpeditions = true;
        }
        // Begin reports whether playback could start from the replay's info; a false result takes
        // the error branch below.
        isSuccess = GameApp.BattleSystem.Player.Begin(GameApp.ReplaySystem.mCurrentReplay.ReplayInfo);
        if (isSuccess)
        {
            GameApp.GameGui.CloseUI(EUiPanel.Mail);
            GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
            GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
            GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            GameApp.GameGui.CloseUI(EUiPanel.GuildBattleFailList);
            GameApp.GameGui.CloseUI(EUiPanel.KakaoTalk);
            GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
            GameApp.GameGui.OpenUI(EUiPanel.Replay);

            mIsWait = true;
            GameApp.GameGui.CloseDynamicPanel();
        }
        else
        {
            // On failure an error window opens with the key "ReplayData Error", and the player is
            // put back in the home town with no settlement and the dynamic panel shown.
            XTable table = new XTable();
            table["Key"] = "ReplayData Error";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);

            GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
            mIsWait = true;
            GameApp.GameWorld.PlayerTown.BattleSettlement = null;
            GameApp.GameGui.OpenDynamicPanel();
        }
    }

    /// <summary>
    /// Stops a running replay early: the stage is cleared and the player ended before both replay
    /// panels close, and then the BackType branching runs.
    /// </summary>
    void LoadReplayEndNow()
    {
        GameApp.PlayMusic("Music_Home");
        GameApp.BattleSystem.CurrentStage = null;

        GameApp.BattleSystem.Player.End();

        GameApp.GameGui.CloseUI(EUiPanel.Replay);
        GameApp.GameGui.CloseUI(EUiPanel.ReplayEnd);

        int type = Attribute.Int("BackType");
        if (type == 1)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        }
        else if (type == 2)
        {
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
        }
        else
        {
            // For other back types, the guild map is chosen only while the domain battle is in the
            // Combating state; otherwise the player goes to the main menu.
            if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus != EDomainBattleState.Combating)
            {
                GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            }
            else
            {
                // The guild map is loaded if missing, then a CurtainMap panel opens with
                // BattleType ToGuildBattleMap, the same key and value this controller maps to
                // LoadToGuildBattleMap.
                if (GameApp.GuildSystem.UnionActivityControl.Map == null)
                {
                    GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
                }

                XTable table = new XTable();
                table["BattleType"] = (int)ECurtainType.ToGuildBattleMap;
                GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, table);
            }
        }

        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
        GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        mIsWait = true;
        GameApp.GameWorld.PlayerTown.BattleSettlement = null;
        if (type == 1)
        {
            GameApp.GameGui.OpenDynamicPanel();
        }
    }

    /// <summary>
    /// Ends a replay that played through. Unlike LoadReplayEndNow, it confirms the battle result
    /// after the home town is made current and leaves the stage and the Replay panel alone.
    /// </summary>
    void LoadReplayEnd()
    {
        GameApp.BattleSystem.Player.End();
        GameApp.GameGui.CloseUI(EUiPanel.ReplayEnd);

        int type = Attribute.Int("BackType");
        if (type == 1)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        }
        else if (type == 2)
        {
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
        }
        else
        {
            if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus != EDomainBattleState.Combating)
            {
                GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            }
            else
            {
                if (GameApp.GuildSystem.UnionActivityControl.Map == null)
                {
                    GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
                }

                XTable table = new XTable();
                table["BattleType"] = (int)ECurtainType.ToGuildBattleMap;
                GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, table);
            }
        }

        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
        GameApp.BattleSystem.ConfirmBattleResult();
        GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        GameApp.PlayMusic("Music_Home");

        mIsWait = true;
        GameApp.GameWorld.PlayerTown.BattleSettlement = null;
        if (type == 1)
        {
            GameApp.GameGui.OpenDynamicPanel();
        }
    }

    /// <summary>
    /// Replays the current replay straight from the battle result screen. The monsters are
    /// destroyed and the live settlement is retagged as Replay before playback begins; the Begin
    /// result is not checked.
    /// </summary>
    void LoadReplayNow()
    {
        Monster.DestroyAll();
        GameApp.GameGui.CloseUI(EUiPanel.CombatEnd);

        Replay replay = GameApp.ReplaySystem.mCurrentReplay;
        GameApp.BattleSystem.Context.Settlement.BattleType = EBattleType.Replay;
        GameApp.BattleSystem.Player.Begin(replay.ReplayInfo);
        GameApp.ReplaySystem.mPlayReplay = replay;
        GameApp.GameGui.OpenUI(EUiPanel.Replay);
        mIsWait = true;
        GameApp.GameGui.CloseDynamicPanel();
    }

    /// <summary>
    /// Sets up an NG battle, with no close animation before it and no wait after it. A "Test" key
    /// uses the player town's own data as the defender, and a non-zero BattleId fetches both towns
    /// from NGTown.
    /// </summary>
    void LoadBattleNG()
    {
        NGTown service = new NGTown();
        SCTOWN defenseTownData = null;
        SCTOWN attackTownData = null;
        EBattleType battleType = EBattleType.NGAttack;
        int battleId = 0;

        if (Attribute.Contains("Test"))
        {
            defenseTownData = GameApp.GameWorld.PlayerTown.GetTown(true);
            battleType = EBattleType.Test;
        }

        if (Attribute.Contains("BattleId"))
        {
            battleId = Attribute.Int("BattleId");
        }

        // BattleId data is applied after the Test branch, so when both keys are present the
        // fetched defense town replaces the test data.
        if (battleId != 0)
        {
            defenseTownData = service.Attack_DefenseTown(battleId);
            attackTownData = service.Attack_AttackTown(battleId);
        }

        Town defenseTown = new Town(defenseTownData);
        Town attackTown = null;
        // Only NGAttack battles give the defense town the player town's building and monster tech
        // objects.
        if (battleType == EBattleType.NGAttack)
        {
            defenseTown.mBuildingTechs = GameApp.GameWorld.PlayerTown.mBuildingTechs;
            defenseTown.mMonsterTechs = GameApp.GameWorld.PlayerTown.mMonsterTechs;
        }


        BattleSettlement settlement = null;
        // Without fetched attack data, the player town itself attacks; otherwise a new Town is
        // built from that data.
        if (attackTownData == null)
        {
            attackTown = GameApp.GameWorld.PlayerTown;
        }
        else
        {
            attackTown = new Town(attackTownData);
        }

        settlement = attackTown.StartForBattle(battleType);
        GameApp.BattleSystem.EnterBattle(attackTown, defenseTown, settlement, null);
        GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        // Combat receives the whole Attribute table, so keys such as BattleId and Test reach that
        // panel too.
        GameApp.GameGui.OpenUI(EUiPanel.Combat, Attribute);
        GameApp.GuildSystem.PveLevelManager.HidePveLevel();
    }

    /// <summary>
    /// Visits another player's town. VisitType 1 also reports the login start and end around the
    /// request; 2 closes GuildMembers instead of KakaoTalk. Any other VisitType sends no request
    /// and never sets mIsWait.
    /// </summary>
    void LoadVisit()
    {
        int visitType = Attribute.Int("VisitType");

        if (visitType == 1)
        {
            MCLog.ReportLoginBegin(EReportLogin.GuildVist);

            GameApp.GameWorld.RequestVisit(Attribute.Int("PlayerId"), () =>
            {
                MCLog.ReportLogin(EReportLogin.GuildVist);

                // If the request left no enemy town, this falls back to LoadVisitGoHome, which
                // sets mIsWait itself.
                if (GameApp.GameWorld.mEnemyTown == null)
                {
                    LoadVisitGoHome();
                    return;
                }

                GameApp.GameWorld.PlayerTown.IsExpeditions = true;

                GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.Rank);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);

                GameApp.GameGui.CloseUI(EUiPanel.KakaoTalk);
                GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                controller.StartVisit();
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();


                GameApp.PlayMusic("Music_Home");
                // The visited town becomes current before the Visit panel opens and its monsters
                // are reset. mEnemyTown is cleared only at the end, so it stays set until those
                // steps are done.
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.mEnemyTown, false);
                XTable args = new XTable();
                args["VisitType"] = visitType;
                GameApp.GameGui.OpenUI(EUiPanel.Visit, args);

                GameApp.GameWorld.CurrentTown.ResetMonstersObject();

                mIsWait = true;

                GameApp.GameWorld.mEnemyTown = null;
            });
        }

        else if (visitType == 2)
        {
            GameApp.GameWorld.RequestVisit(Attribute.Int("PlayerId"), () =>
            {
                if (GameApp.GameWorld.mEnemyTown == null)
                {
                    LoadVisitGoHome();
                    return;
                }

                GameApp.GameWorld.PlayerTown.IsExpeditions = true;

                GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.Rank);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.CloseUI(EUiPanel.GuildMembers);
                GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                controller.StartVisit();
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();

                GameApp.PlayMusic("Music_Home");
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.mEnemyTown, false);
                XTable args = new XTable();
                args["VisitType"] = visitType;
                GameApp.GameGui.OpenUI(EUiPanel.Visit, args);

                GameApp.GameWorld.CurrentTown.ResetMonstersObject();

                mIsWait = true;

                GameApp.GameWorld.mEnemyTown = null;
            });
            return;
        }
    }

    /// <summary>
    /// Ends a visit and restores the home town. It is used both for the VisitGoHome type and as the
    /// fallback when a visit request yields no town.
    /// </summary>
    void LoadVisitGoHome()
    {
        GameApp.GameWorld.IsVisitingTown = false;
        GameApp.GameGui.CloseUI(EUiPanel.Visit);
        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
        GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        controller.EndVisit();
        GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        GameApp.PlayMusic("Music_Home");

        mIsWait = true;
        GameApp.GameGui.OpenDynamicPanel();
    }

    /// <summary>
    /// Revenge battle against whatever town is already in mEnemyTown; no search is made, and Combat
    /// opens with Type 1.
    /// </summary>
    void LoadRevenge()
    {
        BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.Online);
        GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

        GameApp.GameGui.CloseUI(EUiPanel.Mail);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        XTable args = new XTable();
        args["Type"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Combat, args);

        mIsWait = true;
    }

    /// <summary>
    /// Castle intrude challenge. mEnemyTown is cleared first so no town from an earlier battle
    /// remains when the callback enters the battle; a success costs one heart.
    /// </summary>
    void LoadCastleIntrude()
    {
        GameApp.GameWorld.mEnemyTown = null;

        GameApp.ActivitiesSystem.CastleIntrude.Challenge((bool searchSuccess) =>
        {
            if (searchSuccess)
            {
                GameApp.GameWorld.PlayerTown.ReductHeart(1);
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.CastleIntrude);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.OpenUI(EUiPanel.Combat);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            }
            else
            {
                // On failure the home town is restored; in both branches, mIsWait is set so the
                // curtain opens.
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                GameApp.PlayMusic("Music_Home");
            }

            mIsWait = true;
        });
    }

    /// <summary>
    /// Domain battle against the town found for WarId and PlayerId. On success, Combat gets the
    /// Attribute table and the union activity map is hidden.
    /// </summary>
    void LoadDomainBattle()
    {
        GameApp.GameWorld.mEnemyTown = null;

        int warId = Attribute.Int("WarId");
        int playerId = Attribute.Int("PlayerId");
        GameApp.GuildSystem.SearchPlayerTown(warId, playerId, (bool searchSuccess) =>
        {
            if (searchSuccess)
            {
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.DomainBattle);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.OpenUI(EUiPanel.Combat, Attribute);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();

                GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
            }
            else
            {
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                GameApp.PlayMusic("Music_Home");
            }

            mIsWait = true;
        });
    }

    /// <summary>
    /// Returns to the home castle. BackType 1 leaves the PVE view; any other value leaves the guild
    /// battle view. The current town is not changed here.
    /// </summary>
    void LoadToCastle()
    {
        int type = Attribute.Int("BackType");
        if (type == 1)
        {
            GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            GameApp.GameGui.OpenDynamicPanel();
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
            GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenDynamicPanel();
        }

        Resources.UnloadUnusedAssets();
        mIsWait = true;
    }

    /// <summary>
    /// Switches to the PVE map. OnSaveFacilityNewLocation runs after PveMenu opens, and
    /// PveLevelManager is null-checked only here.
    /// </summary>
    void LoadToPVEMap()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.BuildOKorNo);

        GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
        GameApp.GameGui.OnSaveFacilityNewLocation();

        if (GameApp.GuildSystem.PveLevelManager != null)
        {
            GameApp.GuildSystem.PveLevelManager.ShowPveLevel();
        }

        mIsWait = true;
    }

    /// <summary>
    /// mIsWait is set without waiting for the CheckLordWarInfo callback, so the curtain can open
    /// before the union activity map is shown.
    /// </summary>
    void LoadToGuildBattleMap()
    {
        GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId, () =>
        {
            GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
        });

        // The help panel appears only on the first entry, because IsFirstIn is cleared right
        // after.
        if (GameApp.GuildSystem.UnionActivityControl.IsFirstIn)
        {
            GameApp.GameGui.OpenUI(EUiPanel.GuildBattleHelp);
            GameApp.GuildSystem.UnionActivityControl.IsFirstIn = false;
        }

        mIsWait = true;
    }

    /// <summary>
    /// Same search-then-battle pattern as LoadCastleIntrude, without the heart cost, closing the
    /// ActivityCastleIntrude2 panel.
    /// </summary>
    void LoadChallengeJim()
    {
        GameApp.GameWorld.mEnemyTown = null;

        GameApp.ActivitiesSystem.ChallengeJim.Challenge((bool searchSuccess) =>
        {
            if (searchSuccess)
            {
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.ChallengeJim);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude2);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.OpenUI(EUiPanel.Combat);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            }
            else
            {
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                GameApp.PlayMusic("Music_Home");
            }

            mIsWait = true;
        });
    }

    /// <summary>
    /// Same pattern as LoadChallengeJim for the SamHeroTreasure activity, closing
    /// ActivityCastleIntrude3.
    /// </summary>
    void LoadChallengeSamHero()
    {
        GameApp.GameWorld.mEnemyTown = null;

        GameApp.ActivitiesSystem.SamHeroTreasure.Challenge((bool searchSuccess) =>
        {
            if (searchSuccess)
            {
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.ChallengeHeroSam);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude3);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.OpenUI(EUiPanel.Combat);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            }
            else
            {
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                GameApp.PlayMusic("Music_Home");
            }

            mIsWait = true;
        });
    }

    /// <summary>
    /// Same pattern for the world boss, closing ActivityWorldBoss; a success starts a WorldBoss
    /// settlement.
    /// </summary>
    void LoadChallengeWorldBoss()
    {
        GameApp.GameWorld.mEnemyTown = null;

        GameApp.ActivitiesSystem.ChallengeWorldBoss.Challenge((bool searchSuccess) =>
        {
            if (searchSuccess)
            {
                BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.WorldBoss);
                GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.ActivityWorldBoss);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GameGui.OpenUI(EUiPanel.Combat);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            }
            else
            {
                GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
                GameApp.PlayMusic("Music_Home");
            }

            mIsWait = true;
        });
    }

    /// <summary>
    /// Guild internal challenge against the town already in mEnemyTown; the battle starts at once,
    /// with no search or callback.
    /// </summary>
    void LoadGuildInternalChallenge()
    {
        BattleSettlement settlement = GameApp.GameWorld.PlayerTown.StartForBattle(EBattleType.GuildInternalChallenge);
        GameApp.BattleSystem.EnterBattle(GameApp.GameWorld.PlayerTown, GameApp.GameWorld.mEnemyTown, settlement, null);

        GameApp.GameGui.CloseUI(EUiPanel.Mail);
        GameApp.GameGui.OpenUI(EUiPanel.Combat);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
        GameApp.GuildSystem.PveLevelManager.HidePveLevel();

        mIsWait = true;
    }

    void LoadAttackFriend()
    {
        int playerId = 0;
        if (Attribute.Contains("PlayerId"))
        {
            playerId = Attribute.Int("PlayerId");
        }
    }

    /// <summary>
    /// Sets the zoom target used when the curtain opens. It takes effect only while mIsDefineSize
    /// is set, and it stays until it is changed again.
    /// </summary>
    public void SetOrthSize(float size)
    {
        mDefineSize = size;
    }
}
