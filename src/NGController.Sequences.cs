/*
 * Builds the game's scripted tutorial as data rather than running it. OnStart fills the trigger
 * fields loadNode, clickNode and pveNode before each CreateNewLoadNode, CreateClickNode or
 * CreatePveNode call. Each CreateNewNode, CreateNewClickNode or CreateNewPveNode call is followed
 * by node.Add calls that append NodeChild steps: showing, hiding, opening or closing boxes on
 * scene paths, playing animations and dialogue keys, waiting for clicks or game events, moving
 * guide markers, tweening the camera and pausing battles. Order matters throughout, because later
 * steps show, click or reopen objects that earlier steps hid or closed.
 */
using UnityEngine;
using NG;

public partial class NGController : MonoBehaviour
{
    /// <summary>
    /// OnStart has no branches, loops or early returns. Every Create call and every node.Add in it
    /// runs exactly once, in source order, each time the method runs. The NodeChild steps therefore
    /// land in the nodes in the order written here, and moving a block moves it within the
    /// tutorial.
    /// </summary>
    private void OnStart()
    {
        
        // A fresh LoadNode is built for each trigger rather than reusing the previous one. Its
        // fields are assigned before CreateNewLoadNode, which takes no arguments and can only
        // reach this data through the loadNode field. The same assign-then-create order is
        // repeated for every later load, click and PVE trigger.
        loadNode = new LoadNode();
        // LoadId values are assigned once each and in rising order across the method: 1 here, then
        // 2 to 6 for the palace-level triggers further down. Click triggers and the PVE trigger
        // keep their own ids, which start again at 1.
        loadNode.LoadId = 1;
        // This is the only trigger that uses LoadType.Auto, and it sets no BuildingType or
        // BuldingLevel. The other five load triggers all use LoadType.PalaceLevel with the Palace
        // building and a level.
        loadNode.LoadType = LoadType.Auto;
        //以下流程与本地数据无关
        //加载第一个引导
        CreateNewLoadNode();
        // The first step node after the trigger gets a single action, starting the StartScene.
        // Everything that hides the menu and runs the first battle goes into the two nodes created
        // after it.
        CreateNewNode();
        node.Add(NodeChild.Start(StartType.StartScene));
        // The second step node prepares the screen: it hides a long list of main-menu, event and
        // check-in widgets, shows the story's skip button and hides Event once more on its own.
        CreateNewNode();
        //隐藏主界面
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady", "UI Root/UIPanel/Event",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance", "UI Root/UIPanel/Collect",
            "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Marcasite", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting", "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/FacePhoto",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/PlayerName",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/FlagIcon",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        // ButtonSkip is shown only in this node. The next node hides it again right after the
        // StartSceneOver wait, together with the story label and several combat widgets.
        node.Add(NodeChild.Show(new string[] {"UI Root/UIPanel/Story/AnchorTopRight/ButtonSkip"}));
        node.Add(NodeChild.Hidden(new string[]{"UI Root/UIPanel/Event"}));
        //播放动画，显示对话
        CreateNewNode();
        
        // This Wait is the first action of the node. The hide list, input lock, battle start and
        // camera placement that follow are all ordered after it.
        node.Add(NodeChild.Wait(WaitType.StartSceneOver));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/AnchorTopRight/ButtonSkip", "UI Root/UIPanel/Story/Label",
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/TopLeft/Level/Table/FlagIcon",
            "UI Root/UIPanel/Combat/TopLeft/Level/Table/PlayerInfo/GuildName", "UI Root/UIPanel/HeroLevel",
            "UI Root/UIPanel/Combat/BottomRight/ButtoCombatPlus"
        }));
        // Ordinary clicks are switched off before the battle starts. The matching
        // StartType.CanClick comes only after the fourth NPC dialogue of this battle, just before
        // the hero icon 112 prompt.
        node.Add(NodeChild.Start(StartType.CannotClick));
        // Starts tutorial battle number 1. The object array carries the battle number first and a
        // configuration string second. Battles 2 and 3, started later, pass string.Empty in that
        // second slot.
        node.Add(NodeChild.Start(StartType.NGBattle, new object[] { 1, "1,5,1.5,1.2;21,3,7.5,1.2;61,1,0,1" }));
        // MoveMainCamera is called only here. Every later camera change goes through
        // TweenMainCamera. Every camera position in this method keeps z at -700, and only x and y
        // change between shots.
        node.Add(NodeChild.MoveMainCamera(new Vector3(-10, 10, -700), 20));
        // These four Move calls place soldier icons 4, 7 and 9 and hero icon 110 relative to hero
        // icon 112. Each sits 0.36 below it with zero rotation, stepping left by 0.36 each time: x
        // = 0, -0.36, -0.72 and -1.08. For example, icon 110 ends at (-1.08, -0.36, 0) from icon
        // 112.
        node.Add(NodeChild.Move("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/4ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(0, -0.36f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/7ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(-0.36f, -0.36f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/9ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(-0.72f, -0.36f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(-1.08f, -0.36f, 0), new Vector3(0, 0, 0)));
        // The icons that were just positioned are hidden along with all three NPC talk panels,
        // soldier icons 1 and 2, the go-home button and the combat top bar. Hero icon 112 is shown
        // again before its first click prompt. Icons 110, 7, 9 and 4 are shown together only after
        // the SendHero wait, and icons 1 and 2 are never shown again in this battle.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/2ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/4ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/7ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/9ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/Top",
            "UI Root/UIPanel/Combat/BottomRight/ButtoCombatPlus"
        }));
        // The camera tweens toward x 50, and the Free(20f) after it matches the tween's second
        // argument, 20. The same pairing of a tween with a Free of equal value recurs in several
        // later steps.
        node.Add(NodeChild.TweenMainCamera(new Vector3(50, 10, -700), 20f, 30f));
        node.Add(NodeChild.Free(20f));
        // Battle 1 contains four pause and resume pairs. Each BattlePause(true) comes before an
        // NPC dialogue, and each BattlePause(false) comes after the dialogue once control returns
        // to the camera or the player.
        node.Add(NodeChild.BattlePause(true));
        // The Story root is shown only here. All later dialogues show and hide only its children:
        // NPCBlack, the three talk panels and the HelpPoint markers placed relative to it.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story" }));
        // NPCBlack is made visible before its NPCBlackIn animation plays. At the end of each
        // dialogue the steps run in a fixed order: NPCBlack is hidden first, and NPCBlackOut is
        // played afterwards.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        // Face2 replaces Face1 on the left portrait for talk001. Only one face is visible at a
        // time, and Face1 is restored before talk004 so the next speaker line starts from the
        // default face.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        // Say puts the text keyed by the second argument into the panel's Label. Keys mostly rise
        // through the method, but not strictly: talk038 is used between talk004 and talk005, and
        // talk037 after talk032.
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk001"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        // Opening a panel always follows the same three steps: Show the panel, Say into its Label,
        // play a Stand animation on the face, then play NPCIn. The Click that follows on the
        // panel's Black child is what advances the dialogue.
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        // NPCOut closes the whole panel because the next line belongs to a different panel,
        // NPCtalk2. When the same panel speaks twice in a row, as with talk002 and then talk003,
        // NPCTalkOut and NPCTalkIn swap the text without closing it.
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk002"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        // This runs between two lines of the same speaker. The panel stays shown while NPCTalkOut
        // plays, Say replaces the text with talk003, and NPCTalkIn brings it back in.
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk003"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand3"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        // Face1 returns and Face2 is hidden in a matching pair, undoing the swap made before
        // talk001 so the left portrait is in its default state for talk004.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk004"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        // The camera tween and a Free(1f) are placed after NPCIn but before the Click. The camera
        // therefore moves while talk004 is still on screen, and the click can only advance after
        // the Free.
        node.Add(NodeChild.TweenMainCamera(new Vector3(30, 50, -700), 0.5f, 15f));
        node.Add(NodeChild.Free(1f));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk038"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        // The dialogue's backdrop is hidden, and only then is NPCBlackOut played on it. This is
        // the same closing order used at the end of every dialogue in the method.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // The battle resumes, and the three tweens below move the camera to x 50, x 75 and then x
        // 65. Their Free calls add up to 0.5 + 5 + 5.5 = 11 before the next pause.
        node.Add(NodeChild.BattlePause(false));
        node.Add(NodeChild.TweenMainCamera(new Vector3(50, 10, -700), 0.5f, 30f));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.TweenMainCamera(new Vector3(75, 10, -700), 5f, 30f));
        node.Add(NodeChild.Free(5f));
        node.Add(NodeChild.TweenMainCamera(new Vector3(65, 20, -700), 0.5f, 25f));
        node.Add(NodeChild.Free(5.5f));
        // The second pause of battle 1 starts the talk005 and talk006 exchange. Face3 is shown for
        // it and Face1 is restored afterwards.
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        // Face3 replaces Face1 for talk005 and is swapped back right after the sound step. This is
        // the only use of Face3 in this battle.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk005"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand3"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        // Two clicks on the same Black backdrop surround the CircularSaw_Click sound. The first
        // click after talk005 triggers the sound, and the second is needed before the face and
        // text change to talk006.
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.PlaySound("CircularSaw_Click"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk006"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // This reverses the StartType.CannotClick set just before battle 1 started. It is placed
        // after the last dialogue of this pause so the hero icon below can be clicked.
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.TweenMainCamera(new Vector3(50, 30, -700), 0.5f, 30f));
        node.Add(NodeChild.Free(0.5f));
        // Hero icon 112 was hidden after being used as the layout anchor. It is shown again here,
        // before the arrow is moved next to it.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)" }));
        // The arrow is placed up and to the left of the icon at (-0.4, 0.4) with z rotation 45.
        // Offset and angle go together throughout the method: (0.4, 0.4) goes with -45, (0, 0.4)
        // with 0, (0, -0.7) with 180, (0.4, 0) with -90 and (-0.4, -0.4) with 135.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(-0.4f, 0.4f, 0), new Vector3(0, 0, 45)));
        // HelpArrows is always moved before it is shown. This way it first appears already next to
        // its new target, not at the previous one.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Click here names the object the player must press, hero icon 112. The arrow is hidden
        // only after this step.
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The three HelpPoint children, Info, Point and Hard, are each placed relative to the
        // Story root before the HelpPoint parent is shown. Point is also given a rotation of (10,
        // 10, 0) and then a Translate. Later uses of HelpPoint repeat this setup with different
        // offsets and Translate values, such as (2.2, 2.2, 1) and (1.5, 1.8, 1).
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Info", "UI Root/UIPanel/Story",
            new Vector3(-0.45f, -0.8f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Point", "UI Root/UIPanel/Story",
            new Vector3(1f, -0.25f, 0), new Vector3(10, 10, 0)));
        node.Add(NodeChild.Translate("UI Root/UIPanel/HelpPoint/Point", new Vector3(1.5f, 1.7f, 1)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Hard", "UI Root/UIPanel/Story",
            new Vector3(0.9f, -0.6f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpPoint" }));
        // The HelpPoint markers stay up until this SendHero wait. The next steps adjust the
        // monster and show the remaining unit icons.
        node.Add(NodeChild.Wait(WaitType.SendHero));
        // The target and the reference object are the same, Monster_844, so this offsets the
        // monster from its own current position. The offset is -88 on z only, with no rotation.
        node.Add(NodeChild.Move("GameApp/Monster_844", "GameApp/Monster_844",
            new Vector3(0, 0, -88), new Vector3(0, 0, 0)));
        // These are the four icons positioned at the start of battle 1 and hidden with the rest.
        // They are shown only after the hero has been sent, while icons 1 and 2 stay hidden.
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/7ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/9ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/4ButtonIcon(Clone)"
        }));
        node.Add(NodeChild.BattlePause(false));
        // StartType.CanRay is set for the first time here, after the battle resumes. It is set
        // again before the final wait of battle 1.
        node.Add(NodeChild.Start(StartType.CanRay));
        // Both hero icons and their skill progress bars are closed here. The OpenBox before the
        // second hero-112 click reopens exactly these four paths, in the same order.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)/SkillProgressBar",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)/SkillProgressBar",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)"
        }));
        // The skill bars of both hero icons are hidden during the 18-unit Free. Icon 112's bar is
        // shown again after its second click, and icon 110's bar only just before the NpcAttackEnd
        // wait.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)/SkillProgressBar",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)/SkillProgressBar"
        }));
        // This is the longest Free in battle 1 apart from the opening Free(20f). No tween runs
        // during it, and it ends in the third pause.
        node.Add(NodeChild.Free(18f));
        // The third pause comes before the exchange of talk007, spoken on NPCtalk2, and talk008,
        // spoken on NPCtalk. HelpPoint is hidden first so it does not sit over the dialogue.
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpPoint" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk007"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand7"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk008"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // The camera tween here has no Free after it. The arrow is moved next to icon 112 while
        // the tween is still in progress.
        node.Add(NodeChild.TweenMainCamera(new Vector3(20, 40, -700), 0.5f, 20f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // This reopens the four hero icon and skill bar paths closed after the first SendHero
        // wait, right before icon 112 must be clicked again.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)/SkillProgressBar",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)/SkillProgressBar",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)"
        }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.BattlePause(false));
        // Icon 112's skill bar is shown, but its Skill child is hidden in the very next step. The
        // bar is visible while that part of it stays hidden.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)/SkillProgressBar" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)/SkillProgressBar/Skill" }));
        // The Free(1.5f), the tween to x 50 and the Free(4f) give 5.5 units of Free between the
        // hero click and the fourth pause.
        node.Add(NodeChild.Free(1.5f));
        node.Add(NodeChild.TweenMainCamera(new Vector3(50, 40, -700), 0.5f, 25f));
        node.Add(NodeChild.Free(4f));
        // The fourth pause shows talk009 with Face2 on the left portrait. Face2 stays in place
        // until the end of the next load node, where Face1 is restored.
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk009"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // The camera tween is paired with a Free(0.5f) before control returns. The third tween
        // argument here is 50, the largest used in battle 1 so far.
        node.Add(NodeChild.TweenMainCamera(new Vector3(50, 30, -700), 0.5f, 50f));
        node.Add(NodeChild.Free(0.5f));
        //第一场战斗结束，会回到主界面
        node.Add(NodeChild.BattlePause(false));
        // CanRay repeats the earlier setting, and CanMoveCamera is set for the first time in the
        // tutorial. From here until the end of the battle the camera can be moved.
        node.Add(NodeChild.Start(StartType.CanRay));
        node.Add(NodeChild.Start(StartType.CanMoveCamera));
        // Icon 110's skill bar was hidden with icon 112's. It is shown only now, before the final
        // wait.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/110ButtonHeroIcon(Clone)/SkillProgressBar" }));
        // ButtonGoHome on the battle-end screen is closed before the battle ends. It is reopened
        // by the OpenBox after the arrow is placed on it, right before the Click that requires it.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome" }));
        // NpcAttackEnd marks the end of battle 1. The steps after it arrange the battle-end screen
        // and the return home.
        node.Add(NodeChild.Wait(WaitType.NpcAttackEnd));
        // The battle-end TextMyhero and TextTroops labels are hidden. The Free(2.5f) then comes
        // before the arrow is placed on ButtonGoHome.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/CombatEnd/TextMyhero", "UI Root/UIPanel/CombatEnd/TextTroops" }));
        node.Add(NodeChild.Free(2.5f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The final tween of battle 1 moves the camera to (22.5, 34, -700) with 0.1 and 70. The
        // step that closes battle 2 uses exactly the same values.
        node.Add(NodeChild.TweenMainCamera(new Vector3(22.5f, 34, -700), 0.1f, 70f));

        //加载第二个引导
        CreateNewNode();
        // ButtonSetting is shown first. It then receives a CloseBox before the build prompt, so it
        // stays visible while its box is closed.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting" }));
        // Of the several hide lists in this method, this one is the broadest for the home screen.
        // It covers the resource bar, player info, the menu buttons and all three NPC panels
        // before the talk010 dialogue starts.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/DailyCheckIn7", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Marcasite",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/FacePhoto",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/FlagIcon",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/PlayerName",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        // FirstPay is already in the hide list above. It is hidden again here, after NPCBlackIn
        // has started.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk010"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand6"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk011"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        // Face1 is shown and Face2 hidden after the first click, so talk012 is spoken with the
        // default face while talk011 used Face2.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk012"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Clicks are blocked for the build tutorial that follows. This node does not reverse
        // StartType.CannotClick; the next node ends up setting CanClick.
        node.Add(NodeChild.Start(StartType.CannotClick));
        // Only the meat, gold and crystal counters, the build button and the player-info widgets
        // come back. The buttons on the counters are then closed so they show without responding.
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/FacePhoto",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/FlagIcon",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/PlayerName"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay"
        }));
        // The resource buttons and ButtonSetting are closed. ButtonSetting and the three resource
        // buttons are reopened by the large OpenBox at the end of the palace-upgrade node.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button"
        }));
        // The arrow points at ButtonBuild from the upper right, using offset (0.4, 0.4) with
        // rotation -45.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            new Vector3(0.4f, 0.4f, 0), new Vector3(0, 0, -45f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // OpenBuild chooses the defense category before the build button is clicked. The palace
        // tutorial later does the same with EBuildType.Building.
        node.Add(NodeChild.OpenBuild(EBuildType.Defense));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild"));
        // Every tab, the close button and every defense item except the *010 item are closed.
        // Items 017, 018, 019 and 023 are closed only on their ButtonInfo child. The arrow and the
        // click that follow target the *010 item.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_1_Treasure", "UI Root/UIPanel/Build/AnchorLeft/Toggle_2_Theme",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_3_Building", "UI Root/UIPanel/Build/AnchorLeft/Toggle_4_Defenses",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_5_AP&Shield", "UI Root/UIPanel/Build/Window/ButtonClose",
            "UI Root/UIPanel/Build/4_Defenses", "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/009/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/011/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/012/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/013/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/014/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/015/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/016/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/017/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/018/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/019/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/023/Item/ButtonInfo"
        }));
        // The arrow is placed below the item at (0, -0.7) with rotation 180. This is the only
        // orientation in the method that points from beneath.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/*010/Item",
            new Vector3(0, -0.7f, 0), new Vector3(0, 0, 180)));
        // OCScrollView with false comes before the item click, and the call with true comes after
        // it. The scroll view is in the false state only while the player chooses the item.
        node.Add(NodeChild.OCScrollView("UI Root/UIPanel/Build/4_Defenses/ScrollView", false));
        node.Add(NodeChild.Click("UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/*010/Item"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The OK button of the build confirmation is closed right after the item click. It is
        // reopened only once the arrow is on it and StartType.CanClickAll is back.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/BuildOKorNo/ButtonOK" }));
        node.Add(NodeChild.Free(0.3f));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Build/Window/ButtonClose" }));
        // StartType.CannotClickAll and the StartType.CanClickAll a few steps later bracket the
        // arrow move, the arrow show and the closing of ButtonNo and ButtonBuild. The two calls
        // enclose that setup.
        node.Add(NodeChild.Start(StartType.CannotClickAll));
        node.Add(NodeChild.OCScrollView("UI Root/UIPanel/Build/4_Defenses/ScrollView", true));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildOKorNo/ButtonOK",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // This path starts at "UIPanel/" without the "UI Root/" prefix. The same string reappears
        // in later CloseBox and OpenBox lists.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UIPanel/BuildOKorNo/ButtonNo", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild"
        }));
        node.Add(NodeChild.Start(StartType.CanClickAll));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/BuildOKorNo/ButtonOK" }));
        // After the confirm click, the NPC panels are hidden and the main-menu controls are hidden
        // or closed again before the talk013 and talk014 dialogue.
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildOKorNo/ButtonOK"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder"
        }));
        // Compared with the earlier CloseBox of resource buttons, this list adds the Marcasite
        // container.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Marcasite"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk013"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk014"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand5"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));

        //第二场战斗，完成战场攻击引导
        CreateNewNode();
        // The battle 2 node repeats the NPC panel hide first, so a panel left visible by the
        // previous node does not appear over the defense prompt.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/DailyCheckIn7", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table"
        }));
        // Clicks are blocked again. This node never sets StartType.CanClick, and the next node
        // sets it before the palace arrow.
        node.Add(NodeChild.Start(StartType.CannotClick));
        // ButtonDefense is shown so the arrow can point at it. It uses the upper-left offset
        // (-0.4, 0.4) with rotation 45.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(-0.4f, 0.4f, 0), new Vector3(0, 0, 45)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Castle-intrude, the back-home button and the top-left block of the PVE menu are hidden.
        // BackHome is shown again once the battle has ended, just before the arrow points at it.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/PveMenu/Multiplayer/CastleIntrude",
            "UI Root/UIPanel/PveMenu/BottomRight/BackHome", "UI Root/UIPanel/PveMenu/TopLeft"
        }));
        // The PVE view is opened before the Click on level S1. The level paths start at
        // "PveLevel/" rather than "UI Root/", just as town objects start at "GameApp/".
        node.Add(NodeChild.OpenPve());
        node.Add(NodeChild.Click("PveLevel/PveLevelInfo/PveMap/Level/S1"));
        // The PVE battle window's backdrop, its close button and both level markers are closed.
        // The OpenBox at the end of this node reopens exactly these four paths, in the same order.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/PveBattle/Black", "UI Root/UIPanel/PveBattle/Window/ButtonClose",
            "PveLevel/PveLevelInfo/PveMap/Level/S1", "PveLevel/PveLevelInfo/PveMap/Level/S2"
        }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/PveBattle/Window/Friends" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/PveBattle/Window/ButtonGet",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/PveBattle/Window/ButtonGet"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The go-home button, guild name and medal in the combat HUD are hidden before the battle
        // dialogue. The go-home button is hidden again after ButtonAttack is clicked.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/TopLeft/Level/Table/PlayerInfo/GuildName",
            "UI Root/UIPanel/Combat/TopLeft/OlderMedal"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        // NPCtalk is shown, and the other two talk panels are hidden one by one, so talk015
        // appears on the left panel only.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk015"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Combat/ButtonAttack",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/ButtonAttack"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Combat/TopRight/ButtonGoHome" }));
        // The battle runs for Free(15f) before the pause. The Speed button is then shown during
        // the pause so the arrow can point at it after talk017.
        node.Add(NodeChild.Free(15f));
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/TopLeft/Speed" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk017"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // The arrow sits to the right of the Speed button at (0.4, 0) with rotation -90.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Combat/TopLeft/Speed",
            new Vector3(0.4f, 0, 0), new Vector3(0, 0, -90f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/TopLeft/Speed"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The battle resumes right after the speed click. NpcDefenseEnd is the event that ends
        // battle 2.
        node.Add(NodeChild.BattlePause(false));
        node.Add(NodeChild.Wait(WaitType.NpcDefenseEnd));
        // UpdatePveProcess(1, 3) is called here and again with the same arguments when the palace
        // node opens the PVE view. The call after battle 3 of the PVE map passes (2, 3).
        node.Add(NodeChild.UpdatePveProcess(1, 3));
        // The share button on the battle-end screen is hidden, and BackHome in the PVE menu is
        // shown so the later arrow step has a visible target.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/CombatEnd/Botton/ButtonShare" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/PveMenu/BottomRight/BackHome" }));
        node.Add(NodeChild.Free(2.5f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Checkpointseffects is hidden both before and after the Free(4f) and ClosePve. It is
        // therefore hidden once more after ClosePve has run.
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.Hidden(new string[] { "PveLevel/PveLevelInfo/PveMap/Checkpointseffects" }));
        node.Add(NodeChild.Free(4f));
        node.Add(NodeChild.ClosePve());
        node.Add(NodeChild.Hidden(new string[] { "PveLevel/PveLevelInfo/PveMap/Checkpointseffects" }));
        // The arrow sits to the lower left of BackHome at (-0.4, -0.4) with rotation 135.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/PveMenu/BottomRight/BackHome",
            new Vector3(-0.4f, -0.4f, 0), new Vector3(0, 0, 135)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/PveMenu/BottomRight/BackHome"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // This reopens exactly the four paths closed after the S1 click, the last step before the
        // next node begins.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/PveBattle/Black", "UI Root/UIPanel/PveBattle/Window/ButtonClose",
            "PveLevel/PveLevelInfo/PveMap/Level/S1", "PveLevel/PveLevelInfo/PveMap/Level/S2"
        }));
        // Two step nodes are created back to back. The first receives no actions in this method,
        // and all steps below go into the second.
        CreateNewNode();
        CreateNewNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        // The home screen is hidden again, this time including ButtonHero and the builder widget,
        // before the talk016 and talk018 dialogue.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/DailyCheckIn7", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance", "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/FirstPay", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/WindowAnnouncements", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        // Only ButtonSetting, ButtonDefense and the three resource buttons are closed at the start
        // of this node. A larger CloseBox follows after the dialogue.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk016"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand9"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk018"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // After the dialogue, the talk panels and most of the menu are hidden again, repeating
        // entries from the hide list at the top of this node.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance", "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/FirstPay", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/DailyCheckIn7", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal"
        }));
        // The town buildings listed here are closed, and Palace1 is left out. Palace1 is the
        // building the arrow points at next. The grey ButtonNowGray background of the
        // building-info window is closed too.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BuildingInfo/Window/Button/ButtonNowGray/Background",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1", "GameApp/Town/Staircase1(Clone)2",
            "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Staircase2(Clone)4", "GameApp/Town/HeroThrone1(Clone)",
            "GameApp/Town/Autoballista1(Clone)"
        }));
        // Clicks are allowed and camera movement is switched off while the player taps the palace.
        // Camera movement comes back with StartType.CanMoveCamera at the end of this node.
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Start(StartType.CanNotMoveCamera));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "GameApp/Town/Palace1(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("GameApp/Town/Palace1(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Clicks are blocked again right after the palace tap. The function table then has every
        // entry closed except _05Upgrade.
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount"
        }));
        // The arrow sits a little higher than usual, at 0.55, for the upgrade entry of the
        // function table.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildFunction/Table/_05Upgrade",
            new Vector3(0, 0.55f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildFunction/Table/_05Upgrade"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The building-info window's Button group, close button and backdrop are closed, leaving
        // ButtonNow as the control the arrow points at.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BuildingInfo/Window/Button", "UI Root/UIPanel/BuildingInfo/Window/ButtonClose",
            "UI Root/UIPanel/BuildingInfo/Black"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildingInfo/Window/ButtonNow",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildingInfo/Window/ButtonNow"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The building-info close button and backdrop, the _01Info and _91BoostCount entries,
        // ButtonBuild and the builder widget are reopened after ButtonNow. The Button group of
        // that window is reopened only by the large OpenBox below.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/BuildingInfo/Window/ButtonClose", "UI Root/UIPanel/BuildingInfo/Black",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount"
        }));
        // StartType.CanClick is followed immediately by StartType.CannotClickAll, which the
        // StartType.CanClickAll after the share-button hides reverses.
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Start(StartType.CannotClickAll));
        // The LevelUP share button is hidden four times with a Free(1f) between each, covering
        // three units of Free in all. The last Hidden also removes FirstPay.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/LevelUP/Window/ButtonShare" }));
        node.Add(NodeChild.Free(1f));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/LevelUP/Window/ButtonShare" }));
        node.Add(NodeChild.Free(1f));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/LevelUP/Window/ButtonShare" }));
        node.Add(NodeChild.Free(1f));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay", "UI Root/UIPanel/LevelUP/Window/ButtonShare" }));
        node.Add(NodeChild.Start(StartType.CanClickAll));
        // Marcasite, ButtonBuild and the builder widget are shown again after the upgrade so the
        // home screen has them when the node ends.
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Marcasite",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder"
        }));
        // This reopens the build-window tabs and items closed in the defense tutorial, the
        // resource and setting buttons, the achievement window controls, the PVE level markers,
        // the building-info buttons and the town buildings closed before the palace tap.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "PveLevel/PveLevelInfo/PveMap/Level/S1", "PveLevel/PveLevelInfo/PveMap/Level/S2",
            "UI Root/UIPanel/BuildingInfo/Window/Button/ButtonNowGray/Background",
            "UI Root/UIPanel/BuildingInfo/Window/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/Achievement/Black", "UI Root/UIPanel/Achievement/Window/ToggleAchievement",
            "UI Root/UIPanel/Achievement/Window/ToggleDailyQuest", "UI Root/UIPanel/Achievement/Window/ToggleQuest",
            "UI Root/UIPanel/Achievement/Window/ToggleRewards",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_1_Treasure", "UI Root/UIPanel/Build/AnchorLeft/Toggle_2_Theme",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_3_Building", "UI Root/UIPanel/Build/AnchorLeft/Toggle_4_Defenses",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_5_AP&Shield", "UI Root/UIPanel/Build/Window/ButtonClose",
            "UI Root/UIPanel/Build/4_Defenses",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/009/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/011/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/012/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/013/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/014/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/015/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/016/Item",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/017/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/018/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/019/Item/ButtonInfo",
            "UI Root/UIPanel/Build/4_Defenses/ScrollView/Anchor/Grid/023/Item/ButtonInfo",
            "UI Root/UIPanel/Achievement/Window/ToggleAchievement", "UI Root/UIPanel/Achievement/Window/ToggleQuest",
            "UI Root/UIPanel/Achievement/Window/ToggleRewards", "UI Root/UIPanel/Achievement/Window/ToggleDailyQuest",
            "UI Root/UIPanel/Achievement/Window/ButtonClose", "UI Root/UIPanel/Achievement/Black",
            "UIPanel/BuildOKorNo/ButtonNo", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1", "GameApp/Town/Staircase1(Clone)2",
            "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Staircase2(Clone)4", "GameApp/Town/HeroThrone1(Clone)",
            "GameApp/Town/Autoballista1(Clone)"
        }));
        // Camera movement was turned off for the palace tap. It is allowed again as one of the
        // last steps of the node.
        node.Add(NodeChild.Start(StartType.CanMoveCamera));
        // HelpArrows is left 10 units from ButtonDefense in both x and y, far from the 0.4-unit
        // offsets used when it points at something. Later nodes end with offsets of 100 instead.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(10, 10, 0), new Vector3(0, 0, 0)));

        // The second load trigger uses LoadType.PalaceLevel with the Palace building at level 2.
        // The later triggers keep the same building and use levels 4, 5, 6 and 7.
        loadNode = new LoadNode();
        loadNode.LoadId = 2;
        loadNode.LoadType = LoadType.PalaceLevel;
        loadNode.BuildingType = EBuildingType.Palace;
        loadNode.BuldingLevel = 2;
        CreateNewLoadNode();
        // As in the previous section, two step nodes are created back to back, and only the second
        // one receives actions.
        CreateNewNode();
        CreateNewNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal", "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster", "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        // This CloseBox covers the resource counters themselves and their buttons, the stone
        // counter, the announcements window, the defense and setting buttons, the builder widget
        // and NofMonster.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
            "UI Root/UIPanel/WindowAnnouncements", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk020"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk021"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Clicks are blocked before the arrow points at ButtonBuild. StartType.CanClick is set
        // again only after the OK click at the end of this node.
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            new Vector3(0.4f, 0.4f, 0), new Vector3(0, 0, -45f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The building category is chosen before the build button is clicked, as the defense
        // tutorial did with EBuildType.Defense.
        node.Add(NodeChild.OpenBuild(EBuildType.Building));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild"));
        // Every tab, the close button and every building item except *006 are closed. The arrow
        // and click then go to the *006 item.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_1_Treasure", "UI Root/UIPanel/Build/AnchorLeft/Toggle_2_Theme",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_3_Building", "UI Root/UIPanel/Build/AnchorLeft/Toggle_4_Defenses",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_5_AP&Shield", "UI Root/UIPanel/Build/Window/ButtonClose",
            "UI Root/UIPanel/Build/3_Building",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/001/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/002/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*003/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*004/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/005/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/007/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/008/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/020/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/021/Item"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*006/Item",
            new Vector3(0, -0.7f, 0), new Vector3(0, 0, 180)));
        // As in the defense tutorial, OCScrollView is set to false before the item click and to
        // true after it.
        node.Add(NodeChild.OCScrollView("UI Root/UIPanel/Build/3_Building/ScrollView", false));
        node.Add(NodeChild.Click("UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*006/Item"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Here the close button is reopened and clicks are blocked before the scroll view is
        // restored and OK is closed. In the defense tutorial, OK was closed first and the close
        // button was reopened after a Free.
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Build/Window/ButtonClose" }));
        node.Add(NodeChild.Start(StartType.CannotClickAll));
        node.Add(NodeChild.OCScrollView("UI Root/UIPanel/Build/3_Building/ScrollView", true));
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/BuildOKorNo/ButtonOK" }));
        node.Add(NodeChild.Free(0.3f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildOKorNo/ButtonOK",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UIPanel/BuildOKorNo/ButtonNo", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild"
        }));
        // StartType.CanClickAll returns and OK is reopened only after the arrow is on OK and
        // ButtonNo and ButtonBuild have been closed.
        node.Add(NodeChild.Start(StartType.CanClickAll));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/BuildOKorNo/ButtonOK" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildOKorNo/ButtonOK"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Start(StartType.CanClick));
        // This node follows the palace step and teaches training. Its first actions hide the menu
        // and close the town buildings except Barracks1.
        CreateNewNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray", "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal", "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        // Palace1 and the other town buildings are closed, but Barracks1 is not. Barracks1 is the
        // target of the arrow after the dialogue.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Palace1(Clone)", "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1",
            "GameApp/Town/Staircase1(Clone)2", "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Staircase2(Clone)4",
            "GameApp/Town/HeroThrone1(Clone)", "GameApp/Town/Autoballista1(Clone)"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        // Face2 is used for talk022 and replaced by Face1 after the first click. talk023 therefore
        // starts from the default face.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk022"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        // Free(0.8f) comes between NPCIn and the Click, so the first line stays on screen for at
        // least that Free before it can be advanced.
        node.Add(NodeChild.Free(0.8f));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk023"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Camera movement is switched off before the barracks prompt. It is switched back on with
        // StartType.CanMoveCamera at the end of this node.
        node.Add(NodeChild.Start(StartType.CanNotMoveCamera));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "GameApp/Town/Barracks1(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("GameApp/Town/Barracks1(Clone)"));
        // Clicks are blocked right after the barracks tap. The tapped barracks is then closed
        // along with every function entry except _10Train.
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade", "GameApp/Town/Barracks1(Clone)"
        }));
        // HelpArrows was not hidden after the barracks click. This Move relocates the
        // still-visible arrow to _10Train, 0.7 above it, with no new Show.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildFunction/Table/_10Train",
            new Vector3(0, 0.7f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildFunction/Table/_10Train"));
        // _01Info, _91BoostCount and _05Upgrade, closed for the train prompt, are reopened right
        // after the click. _10Train itself is closed in the next step.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade"
        }));
        // The train window's help, close, previous and next buttons, its tabs, its backdrop and
        // monster icons 2 through 9 are closed. Monster icon 1 is left open for the arrow and the
        // click.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/ButtonHelp",
            "UI Root/UIPanel/BuildFunction/Table/_10Train", "UI Root/UIPanel/BattlePrepare/Black",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonClose", "UI Root/UIPanel/BattlePrepare/Window/ButtonPrevious",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonNext",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-2-Train_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-5-HeroThrone_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-1-Base",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/2MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/3MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/4MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/5MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/6MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/7MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/8MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/9MonsterIcon(Clone)"
        }));
        // The ButtonInfo child of all nine monster icons, including icon 1, is hidden. Of the
        // steps shown here, none brings these info buttons back.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/2MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/3MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/4MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/5MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/6MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/7MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/8MonsterIcon(Clone)/ButtonInfo",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/9MonsterIcon(Clone)/ButtonInfo"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        // After the monster-icon click, StartType.CanRay is allowed and a Free(0.5f) follows
        // before the finish-now button and the training icon are closed.
        node.Add(NodeChild.Click("UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)"));
        node.Add(NodeChild.Start(StartType.CanRay));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/ButtonFinishNow",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableTraining/TrainingIcon(Clone)"
        }));
        // Between the ProducingMonster and CreateMonster waits, monster icon 1 is closed,
        // ButtonFinishNow is opened and the arrow is moved onto it.
        node.Add(NodeChild.Wait(WaitType.ProducingMonster));
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/ButtonFinishNow" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/ButtonFinishNow",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        // CanRay is set again and the step waits for CreateMonster, with no Click on
        // ButtonFinishNow. The steps after that wait then apply StartType.CanNotRay.
        node.Add(NodeChild.Start(StartType.CanRay));
        node.Add(NodeChild.Wait(WaitType.CreateMonster));
        node.Add(NodeChild.Start(StartType.CanNotRay));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The WindowUseCrystal panel is hidden after the monster is created. Its backdrop and
        // close button are among the paths reopened at the end of the hero-throne node.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/WindowUseCrystal" }));
        // _10Train is closed here and is also in the large OpenBox list in the next step, so it
        // ends this node reopened.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/BuildFunction/Table/_10Train" }));
        // This reopens the train window's controls, all nine monster icons, the building-window
        // tabs and items from the palace build step, and the town buildings. _10Train and
        // ButtonFinishNow's neighbours are included as well.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/ButtonPrevious", "UI Root/UIPanel/BattlePrepare/Window/ButtonNext",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-2-Train_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-5-HeroThrone_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-1-Base",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/ButtonHelp",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_1_Treasure", "UI Root/UIPanel/Build/AnchorLeft/Toggle_2_Theme",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_3_Building", "UI Root/UIPanel/Build/AnchorLeft/Toggle_4_Defenses",
            "UI Root/UIPanel/Build/AnchorLeft/Toggle_5_AP&Shield", "UI Root/UIPanel/Build/Window/ButtonClose",
            "UI Root/UIPanel/Build/3_Building",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/001/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/002/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*003/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/*004/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/005/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/007/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/008/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/020/Item",
            "UI Root/UIPanel/Build/3_Building/ScrollView/Anchor/Grid/021/Item",
            "UI Root/UIPanel/BuildFunction/Table/_10Train", "UI Root/UIPanel/BattlePrepare/Black",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonClose",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/2MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/3MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/4MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/5MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/6MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/7MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/8MonsterIcon(Clone)",
            "UI Root/UIPanel/BattlePrepare/Window/Train/Window1/TableMonster/9MonsterIcon(Clone)",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Palace1(Clone)", "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1",
            "GameApp/Town/Staircase1(Clone)2", "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Staircase2(Clone)4",
            "GameApp/Town/HeroThrone1(Clone)", "GameApp/Town/Autoballista1(Clone)",
            "UIPanel/BuildOKorNo/ButtonNo", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild"
        }));
        // Ordinary clicks, all clicks and camera movement are restored in that order as the last
        // steps of the training node.
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Start(StartType.CanClickAll));
        node.Add(NodeChild.Start(StartType.CanMoveCamera));
        // The next node runs the second PVE battle. It starts by blocking clicks and hiding the
        // home screen.
        CreateNewNode();
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster", "UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/WindowAnnouncements", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster"
        }));
        // BattlePrepare and BuildFunction are hidden before the talk024 dialogue. The Train panel
        // is hidden after it.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/BattlePrepare", "UI Root/UIPanel/BuildFunction" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk024"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Train" }));
        // The PVE view is opened and UpdatePveProcess(1, 3) is repeated with the same arguments
        // used after the first PVE battle.
        node.Add(NodeChild.OpenPve());
        node.Add(NodeChild.UpdatePveProcess(1, 3));
        // ButtonDefense and level marker S2 are reopened. S1 stays closed, and the CloseBox that
        // follows closes it once more before the S2 click.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense", "PveLevel/PveLevelInfo/PveMap/Level/S2"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(-0.4f, 0.4f, 0), new Vector3(0, 0, 45)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/PveMenu/Multiplayer/CastleIntrude", "UI Root/UIPanel/PveMenu/BottomRight/BackHome",
            "UI Root/UIPanel/PveMenu/TopLeft"
        }));
        node.Add(NodeChild.CloseBox(new string[] { "PveLevel/PveLevelInfo/PveMap/Level/S1" }));
        node.Add(NodeChild.Click("PveLevel/PveLevelInfo/PveMap/Level/S2"));
        // After the S2 click, both markers, the PVE window's backdrop and close button and also
        // ButtonGet are closed. ButtonGet is reopened only once the arrow is on it.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/PveBattle/Black", "UI Root/UIPanel/PveBattle/Window/ButtonClose",
            "PveLevel/PveLevelInfo/PveMap/Level/S1", "PveLevel/PveLevelInfo/PveMap/Level/S2",
            "UI Root/UIPanel/PveBattle/Window/ButtonGet"
        }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/PveBattle/Window/Friends" }));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/PveBattle/Window/ButtonGet",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/PveBattle/Window/ButtonGet" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/PveBattle/Window/ButtonGet"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/TopLeft/Level/Table/PlayerInfo/GuildName",
            "UI Root/UIPanel/Combat/TopLeft/OlderMedal"
        }));
        // Starts battle 2 with string.Empty as the second element, unlike battle 1, which passed a
        // configuration string. OpenPve is called again right after the start.
        node.Add(NodeChild.Start(StartType.NGBattle, new object[] { 2, string.Empty }));
        node.Add(NodeChild.OpenPve());
        // Hero icon 103 is closed and hidden at the start of the battle. It is shown and reopened
        // during talk030, before the arrow points at it.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)" }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/ButtoCombatPlus",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk025"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        // Two Clicks on the same backdrop come in a row, so talk025 needs two clicks before NPCOut
        // plays.
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/TopLeft/Speed" }));
        // The combat HUD is trimmed: the hero level, the top and top-right blocks, the loot text,
        // the medal, the flag icon and icon 103 are hidden together.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/ButtoCombatPlus", "UI Root/UIPanel/HeroLevel",
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/Top", "UI Root/UIPanel/Combat/TopRight",
            "UI Root/UIPanel/Combat/TopLeft/TextAvailableloot", "UI Root/UIPanel/Combat/TopLeft/Medal",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/TopLeft/Level/Table/FlagIcon"
        }));
        node.Add(NodeChild.TweenMainCamera(new Vector3(-10, 10, -700), 0.5f, 20f));
        node.Add(NodeChild.Free(0.8f));
        // HelpPoint is set up again with new offsets. Point goes to (-1, 0) with Translate (2.2,
        // 2.2, 1), and Hard to (-1.2, -0.25), where the first battle used (1, -0.25) and (0.9,
        // -0.6).
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Info", "UI Root/UIPanel/Story",
            new Vector3(-0.45f, -0.8f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Point", "UI Root/UIPanel/Story",
            new Vector3(-1f, 0, 0), new Vector3(10, 10, 0)));
        node.Add(NodeChild.Translate("UI Root/UIPanel/HelpPoint/Point", new Vector3(2.2f, 2.2f, 1)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Hard", "UI Root/UIPanel/Story",
            new Vector3(-1.2f, -0.25f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpPoint" }));
        // StartType.CanClick is allowed only for this WaitLabel step. The Value label of soldier
        // icon 1 is watched with the argument 5, and clicks are blocked again right after it.
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.WaitLabel("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)/Value", 5));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpPoint" }));
        node.Add(NodeChild.Start(StartType.CannotClick));
        // The third tween argument is -1 here and in two tweens during talk029. All other tweens
        // in the method pass positive values from 15 to 70.
        node.Add(NodeChild.TweenMainCamera(new Vector3(10, 20, -700), 0.8f, -1f));
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        // Face4 replaces Face2, which was shown for talk025. Face4 stays in place until the end of
        // this node, where Face1 is shown and Face4 hidden.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk026"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        // NPCtalk3 is used for the first time here. It alternates with NPCtalk across talk026 to
        // talk030.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk027"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk028"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk029"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand5"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        // While talk029 is on screen, three tweens move the camera x to 30, then 35, then 25. Each
        // is given 0.5 with a Free(0.5f), 1.5 in all, before the click.
        node.Add(NodeChild.TweenMainCamera(new Vector3(30, 30, -700), 0.5f, 50f));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.TweenMainCamera(new Vector3(35, 30, -700), 0.5f, -1f));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.TweenMainCamera(new Vector3(25, 30, -700), 0.5f, -1f));
        node.Add(NodeChild.Free(0.5f));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk030"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.TweenMainCamera(new Vector3(20, 35, -700), 0.5f, 20f));
        node.Add(NodeChild.Free(0.5f));
        // Icon 103 is shown and opened while talk030 is still displayed, so it is ready before the
        // dialogue closes and the arrow points at it.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)",
            new Vector3(-0.4f, 0.4f, 0), new Vector3(0, 0, 45)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Soldier icon 1 is closed before the hero-103 click and reopened after the battle
        // resumes, so icon 103 is the only unit icon the arrow prompt leaves open.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)"));
        // HelpPoint is placed a third time, now with Info at (-0.4, -0.8), Point at (0, 0.1) with
        // Translate (1.5, 1.8, 1), and Hard at (-0.2, -0.25).
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Info", "UI Root/UIPanel/Story",
            new Vector3(-0.4f, -0.8f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Point", "UI Root/UIPanel/Story",
            new Vector3(0, 0.1f, 0), new Vector3(10, 10, 0)));
        node.Add(NodeChild.Translate("UI Root/UIPanel/HelpPoint/Point", new Vector3(1.5f, 1.8f, 1)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Hard", "UI Root/UIPanel/Story",
            new Vector3(-0.2f, -0.25f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpPoint" }));
        node.Add(NodeChild.Start(StartType.CanClick));
        // HelpArrows stays visible through the hero-103 click and the HelpPoint setup. It is
        // hidden only just before the SendHero wait.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Wait(WaitType.SendHero));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpPoint" }));
        node.Add(NodeChild.BattlePause(false));
        // The tween after the resume uses 2 as its second argument with no Free after it. Soldier
        // icon 1 is reopened and rays are allowed before the NpcAttackEnd wait.
        node.Add(NodeChild.TweenMainCamera(new Vector3(30, 30, -700), 2f, 50f));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)" }));
        node.Add(NodeChild.Start(StartType.CanRay));
        node.Add(NodeChild.Wait(WaitType.NpcAttackEnd));
        // Battle 2 of the PVE sequence reports (2, 3) where the earlier two calls passed (1, 3).
        node.Add(NodeChild.UpdatePveProcess(2, 3));
        // Rays are switched off once the battle has ended, and both arrow objects and all talk
        // panels are hidden before the battle-end labels.
        node.Add(NodeChild.Start(StartType.CanNotRay));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/HelpArrowsAttack", "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2",
            "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/CombatEnd/Botton/ButtonReplay", "UI Root/UIPanel/CombatEnd/TextMyhero",
            "UI Root/UIPanel/CombatEnd/TextGet", "UI Root/UIPanel/CombatEnd/TextTroops", "UI Root/UIPanel/CombatEnd/TextMyhero"
        }));
        node.Add(NodeChild.Free(2.5f));
        // The closing dialogue of battle 2 uses NPCtalk3 for both lines, talk032 and talk037. The
        // second line plays its Stand animation on an NpcFaceRight child of that panel.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk032"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk037"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceRight", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/CombatEnd/Botton/ButtonGoHome"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Clicks are blocked after the go-home click, and the PVE multiplayer controls, the
        // defense button, the PVE battle window controls and both level markers are reopened.
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/PveMenu/Multiplayer/ButtonMedal", "UI Root/UIPanel/PveMenu/Multiplayer/BG/Ear",
            "UI Root/UIPanel/PveMenu/Multiplayer/BG/ButtonHelp", "UI Root/UIPanel/PveMenu/Multiplayer/BG",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense", "UI Root/UIPanel/PveBattle/Black",
            "UI Root/UIPanel/PveBattle/Window/ButtonClose", "PveLevel/PveLevelInfo/PveMap/Level/S1",
            "PveLevel/PveLevelInfo/PveMap/Level/S2"
        }));
        // The PVE menu's BackHome, Find, Friend, CastleRush and top-left block are shown,
        // restoring the PVE screen hidden at the start of the battle.
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/PveMenu/BottomRight/BackHome", "UI Root/UIPanel/PveMenu/Multiplayer/Find",
            "UI Root/UIPanel/PveMenu/Multiplayer/Friend", "UI Root/UIPanel/PveMenu/Multiplayer/CastleIntrude/CastleRush",
            "UI Root/UIPanel/PveMenu/TopLeft"
        }));
        node.Add(NodeChild.TweenMainCamera(new Vector3(22.5f, 34, -700), 0.1f, 70f));
        // Face1 is shown and Face4 hidden, returning the left portrait to its default after the
        // Face4 lines of battle 2.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4" }));
        // The hero summon node starts. It hides the home screen and closes the menu buttons before
        // the talk033 to talk035 dialogue.
        CreateNewNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster", "UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/WindowAnnouncements", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk033"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand8"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label", "talk034"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight", "Stand9"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk2" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk035"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand5"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Start(StartType.CannotClick));
        // The town buildings and several HeroSummon controls are closed before ButtonHero is
        // shown. These include Summon1, Summon2, ButtonX10, ButtonBack, the help button and the
        // crystal button, leaving Summon3 and ButtonKey for the prompts that follow.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Barracks1(Clone)", "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1",
            "GameApp/Town/Staircase1(Clone)2", "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Autoballista1(Clone)",
            "GameApp/Town/Palace1(Clone)",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/HeroSummon/Window/TopRight/ButtonClose", "UI Root/UIPanel/HeroSummon/Window/Summon1",
            "UI Root/UIPanel/HeroSummon/Window/Summon2", "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonX10",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack",
            "UI Root/UIPanel/HeroSummon/Window/TopLeft/ButtonHelp",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Bar/Crystal/Button"
        }));
        node.Add(NodeChild.Start(StartType.CanNotMoveCamera));
        // ButtonHero was hidden at the start of this node. It is shown together with the arrow,
        // which sits at (0.3, 0.4) with rotation -45.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            new Vector3(0.3f, 0.4f, 0), new Vector3(0, 0, -45f)));
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero", "UI Root/UIPanel/HelpArrows"
        }));
        // Rank and first-pay, already closed above, are closed again, together with a Black and a
        // ButtonClose directly under UIPanel, right before the ButtonHero click.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/Black", "UI Root/UIPanel/ButtonClose"
        }));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // After ButtonHero is clicked, three function-table entries and ButtonHero itself are
        // closed.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Start(StartType.CanNotMoveCamera));
        // Summon3 is the one summon option left open by the earlier CloseBox. The arrow and the
        // click both target it.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/HeroSummon/Window/Summon3",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/HeroSummon/Window/Summon3"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonKey",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonKey"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The rewards ButtonGet is clicked without an arrow. The GetHero share button is then
        // hidden after a Free(2f) and shown again once GetHero's ButtonGet has been clicked.
        node.Add(NodeChild.Click("UI Root/UIPanel/HeroSummon/Summon/Window/Rewards/ButtonGet"));
        node.Add(NodeChild.Free(2f));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/GetHero/Window/Button/ButtonShare" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/GetHero/Window/Button/ButtonGet"));
        // ButtonX10 and ButtonSummon are closed once the hero is obtained. ButtonBack, closed
        // earlier in this node, is reopened for the arrow prompt.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonX10",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonSummon"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/GetHero/Window/Button/ButtonShare" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack" }));
        // The arrow sits at (0.24, -0.28) with rotation -135, the only placement of that kind in
        // the method.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack",
            new Vector3(0.24f, -0.28f, 0), new Vector3(0, 0, -135f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // After the back click, Summon3 is closed. HelpArrows, the summon window's close button
        // and ButtonHero are reopened; HelpArrows is itself one of the reopened paths.
        node.Add(NodeChild.CloseBox(new string[] { "UI Root/UIPanel/HeroSummon/Window/Summon3" }));
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/HeroSummon/Window/TopRight/ButtonClose",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/HeroSummon/Window/TopRight/ButtonClose",
            new Vector3(-0.4f, -0.4f, 0), new Vector3(0, 0, 135f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/HeroSummon/Window/TopRight/ButtonClose"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The hero-throne node starts with StartType.CanClick and
        // OpenHero(EHeroAttributeType.Attack) before any hiding, then reopens the summon controls
        // closed in the previous node.
        CreateNewNode();
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.OpenHero(EHeroAttributeType.Attack));
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/HeroSummon/Window/TopRight/ButtonClose", "UI Root/UIPanel/HeroSummon/Window/Summon1",
            "UI Root/UIPanel/HeroSummon/Window/Summon2", "UI Root/UIPanel/HeroSummon/Window/Summon3",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonX10", "UI Root/UIPanel/HeroSummon/Summon/Window/Sprite",
            "UI Root/UIPanel/HeroSummon/Window/TopLeft/ButtonHelp",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Bar/Crystal/Button",
            "UI Root/UIPanel/HeroSummon/Summon/Window/Button/ButtonSummon"
        }));
        // The town buildings are closed, with HeroThrone1 left out. HeroThrone1 is the building
        // the arrow points at. GoldStorage1, Barracks1 and the hero function entries are in this
        // list too.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHelp",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BuildingInfo/Window/Button/ButtonNowGray/Background",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/WindowAnnouncements", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Palace1(Clone)", "GameApp/Town/Barracks1(Clone)", "GameApp/Town/Staircase1(Clone)0",
            "GameApp/Town/Staircase1(Clone)1", "GameApp/Town/Staircase1(Clone)2", "GameApp/Town/Staircase1(Clone)3",
            "GameApp/Town/Staircase2(Clone)4", "GameApp/Town/Autoballista1(Clone)", "GameApp/Town/GoldStorage1(Clone)",
            "UI Root/UIPanel/BattlePrepare", "UI Root/UIPanel/BuildFunction/Table/_01Info",
            "UI Root/UIPanel/BuildFunction/Table/_91BoostCount", "UI Root/UIPanel/BuildFunction/Table/_51Hero",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade", "UI Root/UIPanel/BuildFunction/Table/_54ChangHero",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/DailyCheckIn7",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal", "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster", "UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/SkillList",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/BattlePrepare", "UI Root/UIPanel/BuildFunction/Table/_01Info",
            "UI Root/UIPanel/BuildFunction/Table/_91BoostCount", "UI Root/UIPanel/BuildFunction/Table/_51Hero",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade", "UI Root/UIPanel/BuildFunction/Table/_54ChangHero"
        }));
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "GameApp/Town/HeroThrone1(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("GameApp/Town/HeroThrone1(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Clicks are blocked right after the throne tap. The arrow then goes 0.6 above
        // _52StationHero.
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildFunction/Table/_52StationHero",
            new Vector3(0, 0.6f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildFunction/Table/_52StationHero"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Info, type, lock and command parts of the other heroes, hero 2118, ButtonHire and hero
        // 2103's add-star and station collider are hidden. The Show after the station click
        // restores all 26 of these paths, in the same order.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonAddStar",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonStation/BoxCollider"
        }));
        // The hero window controls and the other heroes' entries and buttons are closed. Hero
        // 2103's ButtonCommand is not in the list, and it is the target of the next arrow. The
        // OpenBox after the station click reopens every path listed here, plus ButtonHero.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonPrevious", "UI Root/UIPanel/BattlePrepare/Window/ButtonNext",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-2-Train_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-5-HeroThrone_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-1-Base",
            "UI Root/UIPanel/BattlePrepare/Black", "UI Root/UIPanel/BattlePrepare/Window/ButtonClose",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHelp",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle1",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle2",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle3"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonCommand",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonCommand"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Hero 2103's ButtonAddStar was already in the hide list above. It is hidden again after
        // the command click, before the arrow moves to ButtonStation.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonAddStar" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonStation",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonStation"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/HeroType",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonLocked",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonAddStar",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonStation/BoxCollider"
        }));
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonPrevious", "UI Root/UIPanel/BattlePrepare/Window/ButtonNext",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-2-Train_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-5-HeroThrone_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-1-Base",
            "UI Root/UIPanel/BattlePrepare/Black", "UI Root/UIPanel/BattlePrepare/Window/ButtonClose",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHelp",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle1",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle2",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle3",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        // BattlePrepare and BuildFunction are hidden before the talk036, talk039 and talk040
        // dialogue.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/BattlePrepare", "UI Root/UIPanel/BuildFunction" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk036"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk039"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk040"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // ButtonAchievement was hidden at the start of this node. It is shown here so the arrow
        // can point at it.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/MainMenu/ButtonAchievement" }));
        // StartType.CannotClickAll and StartType.CanClickAll bracket the arrow move, the arrow
        // show and the reopening of ButtonAchievement, placed just before that button is clicked.
        node.Add(NodeChild.Start(StartType.CannotClickAll));
        // The arrow is anchored to the TextNoTask child of the achievement button, offset (-0.2,
        // 0.4), rather than to the button itself.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/ButtonAchievement/Container_T/TextNoTask",
            new Vector3(-0.2f, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/MainMenu/ButtonAchievement" }));
        node.Add(NodeChild.Start(StartType.CanClickAll));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/ButtonAchievement"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The achievement window's tabs, close button and backdrop are closed, along with
        // ButtonAchievement itself, so the reward ButtonGet is the control left for the arrow.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/Achievement/Window/ToggleAchievement",
            "UI Root/UIPanel/Achievement/Window/ToggleQuest", "UI Root/UIPanel/Achievement/Window/ToggleRewards",
            "UI Root/UIPanel/Achievement/Window/ToggleDailyQuest", "UI Root/UIPanel/Achievement/Window/ButtonClose",
            "UI Root/UIPanel/Achievement/Black"
        }));
        node.Add(NodeChild.Free(1f));
        // The reward button lives inside the first quest group clone, QuestGroup(Clone)01. A
        // Free(1f) comes before the arrow is moved onto it.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Achievement/Window/Mission/SubPanel/Table/QuestGroup(Clone)01/Table/Rewards/ButtonGet",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Achievement/Window/Mission/SubPanel/Table/QuestGroup(Clone)01/Table/Rewards/ButtonGet"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk041"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Home-screen widgets hidden earlier in the tutorial are shown again here, including
        // ButtonMail, the medal and shield displays, NofMonster, the stone counter and the PVE
        // multiplayer panel.
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/GameEntrance",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster", "UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle1",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle2",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Toggle3",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table"
        }));
        node.Add(NodeChild.OpenPve());
        // This reopens the achievement, hero-throne, summon and crystal-window controls, the town
        // buildings and the menu buttons closed across the hero nodes before clicks and camera
        // movement are restored.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonPrevious", "UI Root/UIPanel/BattlePrepare/Window/ButtonNext",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-2-Train_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-5-HeroThrone_1",
            "UI Root/UIPanel/BattlePrepare/Window/TableToggle/Toggle-1-Base",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/Achievement/Window/ToggleAchievement",
            "UI Root/UIPanel/Achievement/Window/ToggleQuest", "UI Root/UIPanel/Achievement/Window/ToggleRewards",
            "UI Root/UIPanel/Achievement/Window/ToggleDailyQuest", "UI Root/UIPanel/Achievement/Window/ButtonClose",
            "UI Root/UIPanel/Achievement/Black", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "GameApp/Town/Abattoir1(Clone)", "GameApp/Town/WorkerDorm1(Clone)", "GameApp/Town/GoldMine1(Clone)",
            "GameApp/Town/Barracks1(Clone)", "GameApp/Town/Staircase1(Clone)0", "GameApp/Town/Staircase1(Clone)1",
            "GameApp/Town/Staircase1(Clone)2", "GameApp/Town/Staircase1(Clone)3", "GameApp/Town/Autoballista1(Clone)",
            "GameApp/Town/Palace1(Clone)",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade", "UI Root/UIPanel/BattlePrepare/Black",
            "UI Root/UIPanel/BattlePrepare/Window/ButtonClose",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonCommand",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2104/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2101/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2102/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2114/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/ButtonUnlouck",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2117",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2118",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero3",
            "UI Root/UIPanel/WindowUseCrystal/Black", "UI Root/UIPanel/WindowUseCrystal/Window/ButtonClose",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UIPanel/BuildOKorNo/ButtonNo", "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/Info",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/SkillList",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHelp"
        }));
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.Start(StartType.CanMoveCamera));
        // HelpArrows and the whole HelpPoint group are moved 100 units from ButtonDefense in x and
        // y. The same offset is used at the end of later nodes.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(100, 100, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(100, 100, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/BuildFunction" }));
        // HelpArrows2 is used only in this closing step. It is placed on ButtonDefense with zero
        // offset and zero rotation, shown for the click, hidden, and then moved 100 units away.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows2", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(0, 0, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows2" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows2" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows2", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(100, 100, 0), new Vector3(0, 0, 0)));

        // The third load trigger is for palace level 4. Its section teaches the guild button.
        loadNode = new LoadNode();
        loadNode.LoadId = 3;
        loadNode.LoadType = LoadType.PalaceLevel;
        loadNode.BuildingType = EBuildingType.Palace;
        loadNode.BuldingLevel = 4;
        CreateNewLoadNode();
        CreateNewNode();
        CreateNewNode();
        // ButtonGuild and the chat bar are in this hide list. ButtonGuild is shown together with
        // the arrow, and the chat bar only at the end of the node.
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture", "UI Root/UIPanel/DailyCheckIn",
            "UI Root/UIPanel/DailyCheckIn7", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/FirstPay"
        }));
        // VIP, the VIP building and the main-menu buttons are closed. The OpenBox near the end of
        // this node reopens every path in this list.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/FirstPay" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk054"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk055"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        // Face1 is shown and Face3 hidden between talk055 and talk056, which sets the left
        // portrait to the default face no matter what an earlier node left.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk056"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/HelpArrows"
        }));
        node.Add(NodeChild.Click("UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // The guild window's close button, backdrop, create button and help button are closed, so
        // ButtonJoin is the one left for the arrow.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Guild/Window/ButtonClose", "UI Root/UIPanel/Guild/Window/Black",
            "UI Root/UIPanel/Guild/Window/NoGuild/ButtonCreate", "UI Root/UIPanel/Guild/Window/ButtonHelp"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Guild/Window/NoGuild/ButtonJoin",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/Guild/Window/NoGuild/ButtonJoin", "UI Root/UIPanel/HelpArrows"
        }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Guild/Window/NoGuild/ButtonJoin"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk057"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand5"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        // Face2 is shown for talk058 and stays in place until the end of this node, where Face1 is
        // restored.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk058"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Start(StartType.CanClick));
        // This reopens every path closed at the start of the guild node, plus the four
        // guild-window controls closed before the join click.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP", "UI Root/UIPanel/Guild/Window/ButtonHelp",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero", "UI Root/UIPanel/Guild/Window/ButtonClose",
            "UI Root/UIPanel/Guild/Window/Black", "UI Root/UIPanel/Guild/Window/NoGuild/ButtonCreate",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Chat/Anchor/Background/Bar" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(100, 100, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));

        // Triggers 4 and 5 are for palace levels 5 and 6. Each gets two step nodes, and in this
        // method neither node receives any actions.
        loadNode = new LoadNode();
        loadNode.LoadId = 4;
        loadNode.LoadType = LoadType.PalaceLevel;
        loadNode.BuildingType = EBuildingType.Palace;
        loadNode.BuldingLevel = 5;
        CreateNewLoadNode();
        CreateNewNode();
        CreateNewNode();

        loadNode = new LoadNode();
        loadNode.LoadId = 5;
        loadNode.LoadType = LoadType.PalaceLevel;
        loadNode.BuildingType = EBuildingType.Palace;
        loadNode.BuldingLevel = 6;
        CreateNewLoadNode();
        CreateNewNode();
        CreateNewNode();

        // Trigger 6, for palace level 7, gets two step nodes. The only action added to the second
        // one shows the BlackMarket town object.
        loadNode = new LoadNode();
        loadNode.LoadId = 6;
        loadNode.LoadType = LoadType.PalaceLevel;
        loadNode.BuildingType = EBuildingType.Palace;
        loadNode.BuldingLevel = 7;
        CreateNewLoadNode();
        CreateNewNode();
        CreateNewNode();
        node.Add(NodeChild.Show(new string[] { "GameApp/Town/BlackMarket" }));

        // Click triggers use the clickNode field with LoadType.BuildingClick. This first one is
        // for the MagicRoom at level 1, and the second, further down, is for the Laboratory.
        clickNode = new LoadNode();
        clickNode.LoadId = 1;
        clickNode.LoadType = LoadType.BuildingClick;
        clickNode.BuildingType = EBuildingType.MagicRoom;
        clickNode.BuldingLevel = 1;
        // CreateClickNode comes first, then two CreateNewClickNode calls, mirroring the load
        // triggers' one-create-plus-two-nodes pattern. The node.Add calls after them go to the
        // node field as left by the second call.
        CreateClickNode();
        CreateNewClickNode();
        CreateNewClickNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/FirstPay", "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/DailyCheckIn7"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk048"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk049"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand3"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk050"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Start(StartType.CannotClick));
        // The main-menu buttons and three function-table entries are closed before battle 3
        // starts. The OpenBox at the end of this node reopens them along with soldier icons 1 and
        // 2.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade"
        }));
        // Starts battle 3 with string.Empty as the configuration string, like battle 2. The hero
        // icon, soldier icons 1 and 2 and the combat-plus button are hidden right after.
        node.Add(NodeChild.Start(StartType.NGBattle, new object[] { 3, string.Empty }));
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/ButtoCombatPlus", "UI Root/UIPanel/HeroLevel",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/2ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)",
            "UI Root/UIPanel/Combat/TopRight/ButtonGoHome", "UI Root/UIPanel/Combat/TopLeft/Level/Table/PlayerInfo/GuildName"
        }));
        node.Add(NodeChild.BattlePause(true));
        // The camera moves during the pause to (34, 34, -700). After the dialogue it goes back to
        // (22.5, 34, -700) before the battle resumes.
        node.Add(NodeChild.TweenMainCamera(new Vector3(34, 34, -700), 0.5f, 30f));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk051"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        node.Add(NodeChild.Start(StartType.CanNotMoveCamera));
        node.Add(NodeChild.Start(StartType.CanClick));
        node.Add(NodeChild.TweenMainCamera(new Vector3(22.5f, 34, -700), 0.5f, 50f));
        node.Add(NodeChild.BattlePause(false));
        // The arrow sits at the upper right of the first magic icon with rotation -45. The icon is
        // reopened just before its click.
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Combat/BottomLeft/Magic/01Table/1MagicIcon(Clone)",
            new Vector3(0.4f, 0.4f, 0), new Vector3(0, 0, -45f)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Combat/BottomLeft/Magic/01Table/1MagicIcon(Clone)" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/BottomLeft/Magic/01Table/1MagicIcon(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Only the Hard child of HelpPoint is placed, beneath MagicStand9. Info and Point are
        // hidden before the group is shown and shown again after the CreateMagic wait.
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpPoint/Info", "UI Root/UIPanel/HelpPoint/Point" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpPoint/Hard", "GameApp/Town/MagicStand9(Clone)",
            new Vector3(0, -0.3f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpPoint" }));
        node.Add(NodeChild.Wait(WaitType.CreateMagic));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpPoint" }));
        // A Free(2.2f) follows the magic cast before Info and Point return and the battle is
        // paused for talk052 and talk053.
        node.Add(NodeChild.Free(2.2f));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpPoint/Info", "UI Root/UIPanel/HelpPoint/Point" }));
        node.Add(NodeChild.BattlePause(true));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk052"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk053"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Camera movement and clicks are enabled after the dialogue.
        node.Add(NodeChild.Start(StartType.CanMoveCamera));
        node.Add(NodeChild.Start(StartType.CanClick));
        // Soldier icons 1 and 2 are closed and then shown, while hero icon 103 is shown without
        // being closed. The arrow that follows points at icon 103.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/2ButtonIcon(Clone)"
        }));
        node.Add(NodeChild.Show(new string[]
        {
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/2ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)"
        }));
        node.Add(NodeChild.BattlePause(false));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // This restores the menu buttons and function entries closed before battle 3, plus soldier
        // icons 1 and 2.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)",
            "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/2ButtonIcon(Clone)",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild", "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table", "UI Root/UIPanel/WindowAnnouncements",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder", "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade"
        }));
        // Face1 is restored and Face2 hidden, the arrow is moved 100 units away, and the camera
        // goes to (22.5, 34, -700) with 0.1 and 50 to close the magic-room tutorial.
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2" }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            new Vector3(100, 100, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.TweenMainCamera(new Vector3(22.5f, 34, -700), 0.1f, 50f));

        // The second click trigger is for the Laboratory at level 1 and uses the same create order
        // as the MagicRoom trigger.
        clickNode = new LoadNode();
        clickNode.LoadId = 2;
        clickNode.LoadType = LoadType.BuildingClick;
        clickNode.BuildingType = EBuildingType.Laboratory;
        clickNode.BuldingLevel = 1;
        CreateClickNode();
        CreateNewClickNode();
        CreateNewClickNode();
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonScreenCapture",
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3",
            "UI Root/UIPanel/DailyCheckIn", "UI Root/UIPanel/DailyCheckIn7"
        }));
        node.Add(NodeChild.Start(StartType.CannotClick));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk064"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk065"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // The main-menu buttons and three function-table entries are closed. _21Research is left
        // out because the arrow points at it next.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar", "UI Root/UIPanel/MainMenu/ButtonAchievement",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/BuildFunction/Table/_21Research",
            new Vector3(0, 0.5f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/BuildFunction/Table/_21Research"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk066"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // Every research entry is closed except MonsterIcon(Clone)Orc, which is the target of the
        // next arrow. The research window's backdrop, help and close buttons are closed too.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Gnoll",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Goblin",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Grizzly",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Pumpkin",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Bat",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)FerventWizard",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Shaman",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Ghost",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)LightningStorm",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)FreezingSpell",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)RemoveTrap",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)EnergeticShield",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Summon",
            "UI Root/UIPanel/Research/Black", "UI Root/UIPanel/Research/Window/Window1/ButtonHelp",
            "UI Root/UIPanel/Research/Window/Window1/ButtonClose"
        }));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Orc",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Orc"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        // Window2's back, close and main Button are closed after the Orc click. After a Free(1f)
        // only the main Button is reopened, just before its arrow and click.
        node.Add(NodeChild.CloseBox(new string[]
        {
            "UI Root/UIPanel/Research/Window/Window2/ButtonBack", "UI Root/UIPanel/Research/Window/Window2/ButtonClose",
            "UI Root/UIPanel/Research/Window/Window2/Button"
        }));
        node.Add(NodeChild.Free(1f));
        node.Add(NodeChild.Move("UI Root/UIPanel/HelpArrows", "UI Root/UIPanel/Research/Window/Window2/Button",
            new Vector3(0, 0.4f, 0), new Vector3(0, 0, 0)));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.OpenBox(new string[] { "UI Root/UIPanel/Research/Window/Window2/Button" }));
        node.Add(NodeChild.Click("UI Root/UIPanel/Research/Window/Window2/Button"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/HelpArrows" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk067"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk068"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
        // This reopens every path closed earlier in the Laboratory node. Window2's main Button is
        // not in the list because it was already reopened before its click.
        node.Add(NodeChild.OpenBox(new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonCombatReady", "GameApp/Town/Vipbuilding",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
            "UI Root/UIPanel/BuildFunction/Table/_01Info", "UI Root/UIPanel/BuildFunction/Table/_91BoostCount",
            "UI Root/UIPanel/BuildFunction/Table/_05Upgrade",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Gnoll",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Goblin",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Grizzly",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Pumpkin",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Bat",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)FerventWizard",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Shaman",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Ghost",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)LightningStorm",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)FreezingSpell",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)RemoveTrap",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)EnergeticShield",
            "UI Root/UIPanel/Research/Window/Window1/Container/Scroll View/TableMonster/MonsterIcon(Clone)Summon",
            "UI Root/UIPanel/Research/Black", "UI Root/UIPanel/Research/Window/Window1/ButtonHelp",
            "UI Root/UIPanel/Research/Window/Window1/ButtonClose", "UI Root/UIPanel/Research/Window/Window2/ButtonBack",
            "UI Root/UIPanel/Research/Window/Window2/ButtonClose",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Crystal/Button",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonDefense",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonBuild",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar", "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
            "UI Root/UIPanel/MainMenu/ButtonAchievement", "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield/Button",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Builder",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting"
        }));
        node.Add(NodeChild.Start(StartType.CanClick));

        // The only PVE trigger uses the pveNode field with LoadType.FinishPve and PveLevel 5. Its
        // steps close the PVE view, run the talk069 to talk073 dialogue and open the PVE view
        // again.
        pveNode = new LoadNode();
        pveNode.LoadId = 1;
        pveNode.LoadType = LoadType.FinishPve;
        pveNode.PveLevel = 5;
        CreatePveNode();
        CreateNewPveNode();
        CreateNewPveNode();
        // ClosePve is the first action of this node. The PVE multiplayer panel is shown
        // afterwards, before the dialogue starts.
        node.Add(NodeChild.ClosePve());
        node.Add(NodeChild.Hidden(new string[]
        {
            "UI Root/UIPanel/Story/NPCtalk", "UI Root/UIPanel/Story/NPCtalk2", "UI Root/UIPanel/Story/NPCtalk3"
        }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/PveMenu/Multiplayer" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackIn"));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk069"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk070"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand4"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk071"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkOut"));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label", "talk072"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift", "Stand2"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCTalkIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk3" }));
        node.Add(NodeChild.Show(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        node.Add(NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "talk073"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift", "Stand1"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCIn"));
        node.Add(NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCtalk", "NPCOut"));
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCtalk" }));
        // OpenPve runs after the last talk panel is hidden but before NPCBlack is hidden and
        // NPCBlackOut plays. NPCBlackOut is the final step added in the method.
        node.Add(NodeChild.OpenPve());
        node.Add(NodeChild.Hidden(new string[] { "UI Root/UIPanel/Story/NPCBlack" }));
        node.Add(NodeChild.Play("UI Root/UIPanel/Story/NPCBlack", "NPCBlackOut"));
    }
}
