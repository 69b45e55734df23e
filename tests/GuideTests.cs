using System;
using System.Text.Json.Nodes;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guide's lessons, played by a player's taps on what the guide points at.
    /// </summary>
    public class GuideTests
    {
        private static GameGui Gui { get { return GameApp.GameGui; } }

        // The talk box shown, whose tap goes on.
        private static UIButton ShownTalk()
        {
            Transform story = GameObject.Find("UI Root").transform.Find("UIPanel/Story");
            return new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" }.Select(name => story.Find(name + "/Black").GetComponent<UIButton>()).FirstOrDefault(b => b.gameObject.activeInHierarchy);
        }

        // Goes on through the talks (back from the day's event panel and the package offer) until the guide points at
        // the button at path with its arrow (the dungeon map's levels light up by themselves; a few
        // taps have no arrow), and taps it.
        private static void Tap(string path, string arrow = "HelpArrows")
        {
            bool onMap = path.StartsWith(PveLevelManager.RootName + "/");
            string full = onMap ? path : "UI Root/UIPanel/" + path;
            NGController guide = GameApp.msInstance.GetNGController();
            Transform arrows = GameObject.Find("UI Root").transform.Find("UIPanel/" + (arrow ?? "HelpArrows"));
            UIButton target = null;
            Func<bool> pointed = () =>
            {
                GameObject root = GameObject.Find(full.Substring(0, full.IndexOf('/')));
                Transform found = root != null ? root.transform.Find(full.Substring(full.IndexOf('/') + 1)) : null;
                target = found != null ? found.GetComponent<UIButton>() : null;
                return target != null && target.gameObject.activeInHierarchy && target.onClick.Any(d => d.target == guide)
                    && (target.GetComponent<BoxCollider>() == null || target.GetComponent<BoxCollider>().enabled)
                    && (onMap || arrow == null || arrows.gameObject.activeSelf && Vector3.Distance(arrows.position, found.position) < 1f);
            };
            Assert.True(EngineHost.RunUntil(() =>
            {
                if (Gui.IsOpenUi(EUiPanel.Event) || Gui.IsOpenUi(EUiPanel.GiftPay))
                {
                    Input.SetKeyDown(KeyCode.Escape);
                }
                if (pointed())
                {
                    return true;
                }
                ShownTalk()?.Click();
                return false;
            }, 3000, 0.1f), path + " " + string.Join("\n", EngineHost.Exceptions.Take(1)));
            // A player's tap comes a moment after the arrow.
            EngineHost.Frames(3);
            Assert.True(target.Click(), path);
            EngineHost.Frames(5);
        }

        // The guide's talks to the end of its lesson.
        private static void TalkToTheEnd()
        {
            Assert.True(EngineHost.RunUntil(() =>
            {
                ShownTalk()?.Click();
                return !NGController.mIsNGing;
            }, 3000, 0.1f));
        }

        // Goes on through the talks until the guide's pointer shows and cond holds, then taps the
        // screen at a point.
        private static void TapScreen(Func<bool> cond, Func<Vector3> at)
        {
            GameObject arrows = GameObject.Find("UI Root").transform.Find("UIPanel/HelpArrows").gameObject;
            GameObject point = GameObject.Find("UI Root").transform.Find("UIPanel/HelpPoint").gameObject;
            Assert.True(EngineHost.RunUntil(() =>
            {
                ShownTalk()?.Click();
                return (arrows.activeSelf || point.activeSelf) && cond();
            }, 3000, 0.1f));
            EngineHost.Frames(3);
            Vector3 screen = at();
            TestGame.Drag(screen, screen);
            EngineHost.Frames(5);
        }

        [Fact]
        public void APalaceOneTownWithoutBarracksPlaysTheGuideByTapsToAFreeMainMenu()
        {
            using var game = new TestGame();
            // The server's town has no barracks and seven troops.
            Town town = game.StartToTownAtPalace(1, true, data =>
            {
                JsonArray layout = data["town"]["layout"].AsArray();
                layout.Remove(layout.First(b => (int)b["bid"] % 256 == (int)EBuildingType.Barracks));
                data["battle"]["troops"][0]["count"] = 3;
            });
            long hearts = game.Server.Currency("heart");

            // The first battle, with the army the guide lines up, holds still while the guide talks;
            // its hero is sent where the guide points.
            Assert.True(EngineHost.RunUntil(() => ShownTalk() != null, 3000, 0.1f));
            float time = GameApp.BattleSystem.BattleTime;
            EngineHost.Frames(10, 0.1f);
            Assert.Equal(time, GameApp.BattleSystem.BattleTime);
            Tap("Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)");
            TapPoint();
            CombatUnit hero = GameApp.BattleSystem.Context.MyTown.ExpeditionsArmy.First(a => (int)a.MonsterTemplate.HeroType == 112);
            Assert.NotNull(GameApp.BattleSystem.DeployedHero(hero));
            Assert.NotSame(town, GameApp.BattleSystem.Context.MyTown);
            Tap("Combat/BottomRight/Soldier/01Table/112ButtonHeroIcon(Clone)");
            Tap("CombatEnd/Botton/ButtonGoHome");

            // The autoballista from the guide's build row.
            Tap("MainMenu/BottomLeft/Container_BL/ButtonBuild");
            Tap("Build/4_Defenses/ScrollView/Anchor/Grid/*010/Item");
            Tap("BuildOKorNo/ButtonOK");
            Assert.Contains(town.Facilities.Values, f => f.FacilityTemplate.BuildType == EBuildingType.Autoballista);
            Assert.True(TestGame.Wait(() => game.Server.BuildTown().layout.Keys.Any(bid => bid % 256 == (int)EBuildingType.Autoballista)));

            // The dungeon's first level, a defence, for a heart.
            Tap("MainMenu/BottomRight/Container_BR/ButtonDefense");
            Tap(PveLevelManager.RootName + "/PveLevelInfo/PveMap/Level/S1");
            Tap("PveBattle/Window/ButtonGet");
            Assert.Equal(EBattleType.NpcDefense, GameApp.BattleSystem.Context.Settlement.BattleType);
            Tap("Combat/ButtonAttack");
            Tap("Combat/TopLeft/Speed");
            Tap("CombatEnd/Botton/ButtonGoHome");
            Assert.True(TestGame.Wait(() => game.Server.PveStar(1) == 3 && game.Server.Currency("heart") == hearts - 1));
            Tap("PveMenu/BottomRight/BackHome");

            // The palace upgrade.
            TapBuilding(town.Palace);
            Tap("BuildFunction/Table/_05Upgrade");
            Tap("BuildingInfo/Window/ButtonNow");
            Assert.True(TestGame.Wait(() => town.Palace.BuildingState == EBuildingState.Upgrade));
            TalkToTheEnd();
            Assert.Single(game.Server.BuildTown().worker_dorms.Values, d => d.working_bid == town.Palace.FacilityId);

            // At palace 2 the barracks from the guide's build row, which trains a goblin at once;
            // the lesson waits for it on the game clock.
            EngineHost.Frames(2, 700f);
            Assert.Equal(2, town.PalaceLevel);
            Tap("MainMenu/BottomLeft/Container_BL/ButtonBuild");
            Tap("Build/3_Building/ScrollView/Anchor/Grid/*006/Item");
            Tap("BuildOKorNo/ButtonOK");
            Assert.True(TestGame.Wait(() => game.Server.BuildTown().layout.Keys.Any(bid => bid % 256 == (int)EBuildingType.Barracks)));
            TapBuilding(town.Barracks[0]);
            Tap("BuildFunction/Table/_10Train");
            Tap("BattlePrepare/Window/Train/Window1/TableMonster/1MonsterIcon(Clone)");
            Assert.Equal(1, town.ProducingPopula);
            Assert.Equal(7, town.MonsterPopula);
            UILabel line = GameObject.Find("UI Root").transform.Find("UIPanel/Story/NPCtalk/Sprite/Label").GetComponent<UILabel>();
            Assert.True(EngineHost.RunUntil(() => line.text == "talk024", 3000, 0.1f));
            Assert.Equal(8, town.MonsterPopula);

            // The second battle: the guide's own goblins and hero, sent where it points; the level
            // itself is neither started nor paid for.
            Tap("MainMenu/BottomRight/Container_BR/ButtonDefense");
            Tap(PveLevelManager.RootName + "/PveLevelInfo/PveMap/Level/S2");
            Tap("PveBattle/Window/ButtonGet");
            Assert.True(EngineHost.RunUntil(() => GameApp.BattleSystem.IsLiveBattle, 100, 0.1f));
            Assert.Equal(EBattleType.NGAttack, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.NotSame(town, GameApp.BattleSystem.Context.MyTown);
            UILabel goblins = GameObject.Find("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/1ButtonIcon(Clone)/Value").GetComponent<UILabel>();
            while (int.Parse(goblins.text) >= 5)
            {
                TapPoint();
            }
            Tap("Combat/BottomRight/Soldier/01Table/103ButtonHeroIcon(Clone)");
            TapPoint();
            Tap("CombatEnd/Botton/ButtonGoHome");
            Assert.Equal(hearts - 1, game.Server.Currency("heart"));
            Assert.Equal(1, game.Count((int)EServerMsgId.LC_START_PVE));

            // The hero lessons: a hero summoned with the key, stationed on the throne, the quest's
            // reward, and the way to the dungeon.
            Tap("MainMenu/BottomLeft/Container_BL/ButtonHero");
            Tap("HeroSummon/Window/Summon3");
            Tap("HeroSummon/Summon/Window/Button/ButtonKey");
            Tap("HeroSummon/Summon/Window/Rewards/ButtonGet", null);
            Tap("GetHero/Window/Button/ButtonGet", null);
            Tap("HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack");
            Tap("HeroSummon/Window/TopRight/ButtonClose");
            TapBuilding(town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.HeroThrone));
            Tap("BuildFunction/Table/_52StationHero");
            Tap("BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonCommand");
            Tap("BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/ButtonStation");
            Tap("MainMenu/ButtonAchievement");
            Tap("Achievement/Window/Mission/SubPanel/Table/QuestGroup(Clone)01/Table/Rewards/ButtonGet");
            Tap("MainMenu/BottomRight/Container_BR/ButtonDefense", "HelpArrows2");
            TalkToTheEnd();
            Assert.Equal(3, LocalSaved.Instance.LNG);

            // Back home the main menu is the player's: its buttons show and take taps, and the
            // camera moves.
            Transform panels = GameObject.Find("UI Root").transform.Find("UIPanel");
            Assert.True(EngineHost.RunUntil(() => Gui.ActiveUIPanel == EUiPanel.PveMenu && !Gui.IsOpenUi(EUiPanel.CurtainMap), 100, 0.1f));
            Assert.True(panels.Find("PveMenu/BottomRight/BackHome").GetComponent<UIButton>().Click());
            Assert.True(EngineHost.RunUntil(() => Gui.ActiveUIPanel == EUiPanel.MainMenu && !Gui.IsOpenUi(EUiPanel.CurtainMap), 100, 0.1f));
            foreach (string button in new[] { "ButtonBuild", "ButtonHero", "ButtonMail", "ButtonRank" })
            {
                Transform shown = panels.Find("MainMenu/BottomLeft/Container_BL/" + button);
                Assert.True(shown.gameObject.activeInHierarchy && shown.GetComponent<BoxCollider>().enabled, button);
            }
            Assert.True(NGController.mIsCanClick && NGController.CanMoveCamera && !NGController.mIsNGing);
            Assert.True(panels.Find("MainMenu/BottomLeft/Container_BL/ButtonBuild").GetComponent<UIButton>().Click());
            Assert.True(Gui.IsOpenUi(EUiPanel.Build));

            Assert.Empty(EngineHost.Exceptions);
        }

        // Taps where the guide's point shows.
        private static void TapPoint()
        {
            Transform point = GameObject.Find("UI Root").transform.Find("UIPanel/HelpPoint/Point");
            TapScreen(() => true, () => GameObject.Find("UI Root/Camera").GetComponent<Camera>().WorldToScreenPoint(point.position));
        }

        // Taps a building of the town when the guide's arrow points at it.
        private static void TapBuilding(Facility building)
        {
            TapScreen(() => !NGController.CanMoveCamera && NGController.mIsCanClick && Gui.ActiveUIPanel == EUiPanel.MainMenu,
                () => Camera.main.WorldToScreenPoint(new Vector3(building.LocationColumns * GridManager.Width + 1f, building.LocationRows * GridManager.Height + 1f, 0f)));
        }

        [Fact]
        public void AtPalaceFourTheGuildLessonGoesThroughJoinToItsEnd()
        {
            using var game = new TestGame();
            // A player whose device saved the guide up to its guild lesson.
            XFile.CreatePersisitentFile("Account/LocalSaved.data", "{ LNG = 3 }");
            Town town = game.StartToTownAtPalace(3);
            EngineHost.Frames(5);
            if (Gui.IsOpenUi(EUiPanel.Event))
            {
                Input.SetKeyDown(KeyCode.Escape);
                EngineHost.Frame();
            }
            Assert.False(NGController.mIsNGing);
            EngineHost.Frames(30, 0.1f);

            Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(town.Palace.LocationColumns * GridManager.Width + 1f, town.Palace.LocationRows * GridManager.Height + 1f, 0f));
            TestGame.Drag(at, at);
            Assert.True(((BuildFunctionController)Gui.GetUI(EUiPanel.BuildFunction)).ButtonUpgrade.Click());
            Assert.True(((BuildingInfoController)Gui.GetUI(EUiPanel.BuildingInfo)).ButtonNow.Click());
            Assert.True(TestGame.Wait(() => town.Palace.BuildingState == EBuildingState.Upgrade));
            EngineHost.Frames(2, 700f);
            Assert.Equal(4, town.PalaceLevel);

            Tap("MainMenu/BottomRight/Container_BR/ButtonGuild");
            Tap("Guild/Window/NoGuild/ButtonJoin");
            Assert.True(((GuildController)Gui.GetUI(EUiPanel.Guild)).GuildSearchPanel.gameObject.activeSelf);
            TalkToTheEnd();
            Assert.Equal(4, LocalSaved.Instance.LNG);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
