/*
 * Drives a test game through its UI to check the daily sign-in panels, the month cards, the
 * settings that persist across a restart, and the chat bar. Each test starts the game into a town
 * and looks panels up with TestGame.Panel. It then acts by clicking buttons or setting widget
 * values, and polls with TestGame.Wait until the fake server's counters or the client's state
 * catch up. Server state set with SetState or with a start edit is only read when the game starts
 * or restarts, so each such change is followed by Restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using SprotoType;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every test gets its own game and Dispose runs
    /// after each one.
    /// </summary>
    public class SignInChatTests : IDisposable
    {
        /// <summary>
        /// Owned by this instance and disposed in Dispose; tests that restart keep using the same
        /// object.
        /// </summary>
        private readonly TestGame mGame = new TestGame();

        public void Dispose()
        {
            // Closes the store a test may have opened with TestOpenStore; it runs for every test,
            // whether or not one was opened.
            IAPController.TestCloseStore();
            mGame.Dispose();
        }

        [Fact]
        public void SignInPanelsOpenAsTheServersDayTurnsAndEachDayIsClaimedOnce()
        {
            Town town = mGame.StartToTown();
            DailyCheckIn7Controller seven = TestGame.Panel<DailyCheckIn7Controller>(EUiPanel.DailyCheckIn7);
            // Day 1 of both was claimed today: nothing opens.
            Assert.True(TestGame.Wait(() => GameApp.SignSystem.SignInfoDic.Count == SignSystem.SignDays));
            // Both flags are read only after the sign info has loaded, since the wait above holds
            // until the dictionary has SignDays entries.
            Assert.False(GameApp.SignSystem.CanSign);
            Assert.False(GameApp.SignSystem.CanSign7Day);
            // Day 2 already shows GetAble while CanSign is false, so the icon state alone does not
            // mean a claim is allowed now.
            Assert.Equal(IconState.GetAble, GameApp.SignSystem.SignInfoDic[2].State);

            // The next day's reset opens the 7-day panel on day 2 (the guide over a new town may
            // hide it later).
            mGame.Server.NewDay();
            // The server's day change reaches the client asynchronously, so the panel is polled
            // with Wait rather than checked after one frame.
            Assert.True(TestGame.Wait(() => seven.gameObject.activeInHierarchy));
            // One more frame passes before the rows' sprites are read.
            EngineHost.Frame();
            // Index 1 is day 2's row, whose reward is shown as crystal.
            Assert.Equal("Crystal", seven.Sign7InfoList[1].ResourcePic.spriteName);
            int crystal = town.CrystalNumber;
            Assert.True(seven.ButtonGet.Click());
            Assert.True(TestGame.Wait(() => mGame.Server.Sign7Days == 2));
            // Day 2 of the 7-day list pays 20 crystals, and the town count has them once the
            // server's counter reads 2.
            Assert.Equal(crystal + 20, town.CrystalNumber);
            Assert.True(seven.Sign7InfoList[1].AlreadyGet.activeSelf);
            // After the claim the button hides, so the same day cannot be claimed from this panel
            // again.
            Assert.False(seven.ButtonGet.gameObject.activeSelf);
            // The back key closes it; the next day it opens again with its button for day 3.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(seven.gameObject.activeSelf);
            mGame.Server.NewDay();
            Assert.True(TestGame.Wait(() => seven.gameObject.activeSelf));
            Assert.True(seven.ButtonGet.Click());
            // Sign7Days counts claimed days, so 3 means days 1 to 3 were each paid once.
            Assert.True(TestGame.Wait(() => mGame.Server.Sign7Days == 3));
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();

            // On the next start of the game, with the server up, the calendar opens on its due day
            // 2, which pays once. The server holds the second month card, last paid yesterday; the
            // store pays.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Expiry is 20 days ahead and the last reward a day back, in seconds: with now =
            // 1000000, expiry_time is 2728000 and reward_time is 913600.
            mGame.Server.SetState("month_cards", "{\"2\":{\"type\":2,\"expiry_time\":" + (now + 20 * 86400) + ",\"reward_time\":" + (now - 86400) + "}}");
            // The store offers one consumable product at 4.99 USD, which the first card's buy
            // button uses after the restart.
            IAPController.TestOpenStore(true, new Product("com.game.monthcard1", ProductType.Consumable, "com.game.monthcard1", 4.99m, "USD"));
            mGame.Restart(true);
            DailyCheckInController calendar = TestGame.Panel<DailyCheckInController>(EUiPanel.DailyCheckIn);
            Assert.True(TestGame.Wait(() => calendar.gameObject.activeInHierarchy));
            EngineHost.Frame();
            // The restart builds a new player town, so the old reference is replaced before
            // balances are read.
            town = GameApp.GameWorld.PlayerTown;
            Assert.Equal(SignSystem.SignDays, calendar.DailyRewardInfoList.Count);
            // The 7-day panel stays closed after the restart, since its day 3 was claimed before
            // it.
            Assert.False(TestGame.Panel<DailyCheckIn7Controller>(EUiPanel.DailyCheckIn7).gameObject.activeSelf);
            // Day 2 pays meat.
            int meat = town.MeatStockTotal;
            Assert.True(calendar.ButtonGet.Click());
            // A second click before the reply reports false, so the claim goes out once.
            Assert.False(calendar.ButtonGet.Click());
            Assert.True(TestGame.Wait(() => mGame.Server.SignDays == 2));
            // The meat paid equals the amount the sign info lists for day 2 in NumberOrHeroTID.
            Assert.Equal(meat + GameApp.SignSystem.SignInfoDic[2].NumberOrHeroTID, town.MeatStockTotal);
            Assert.Equal(IconState.Geted, GameApp.SignSystem.SignInfoDic[2].State);

            // The calendar's subscriber button shows the month cards: the first on sale, the
            // second's reward due.
            Assert.True(calendar.ActivityVipButton.Click());
            EngineHost.Frames(2);
            MonthCardsController cards = TestGame.Panel<MonthCardsController>(EUiPanel.MonthCards);
            Assert.True(cards.gameObject.activeInHierarchy);
            // Index 0 is the first card, index 1 the second: only the first is offered for sale,
            // and only the second, already held, has a reward to collect.
            Assert.Equal(new[] { true, false }, cards.ButtonBuy.Select(b => b.gameObject.activeSelf));
            Assert.Equal(new[] { false, true }, cards.ButtonReceive.Select(b => b.gameObject.activeSelf));
            // The first one bought lasts 30 days; its first reward is due tomorrow.
            cards.ButtonBuy[0].Click();
            // Get returns null until MonthCardManager has recorded the purchase, so the test polls
            // for it.
            Assert.True(TestGame.Wait(() => MonthCardManager.Ins.Get(1) != null));
            // At least 29 of the 30 days are left, which leaves room for how the day boundary
            // falls.
            Assert.True(MonthCardManager.Ins.Get(1).left_day >= 29);
            Assert.Equal(new[] { false, false }, cards.ButtonBuy.Select(b => b.gameObject.activeSelf));
            // The new card shows no receive button yet, because its first reward waits for the
            // next day.
            Assert.Equal(new[] { false, true }, cards.ButtonReceive.Select(b => b.gameObject.activeSelf));
            // The second's reward pays once.
            crystal = town.CrystalNumber;
            int blood = town.Blood1;
            Assert.True(cards.ButtonReceive[1].Click());
            // The second card pays 200 crystals and 50 Blood1, and the client credits them as soon
            // as the button is clicked.
            Assert.Equal(crystal + 200, town.CrystalNumber);
            Assert.Equal(blood + 50, town.Blood1);
            Assert.False(cards.ButtonReceive[1].gameObject.activeSelf);
            // The server sees exactly one reward request, so the single click paid once.
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.MONTH_CARD_REWARD_ID) == 1));
        }

        [Fact]
        public void TheLastDayOfALaterMonthPaysOnceAndTheCalendarWaitsForTheNextDay()
        {
            // The server holds 59 days signed and none today: day 60 is day 30 of the second month.
            Town town = mGame.StartToTownAtPalace(2, edit: d => d["activities"]["sign"] = JsonNode.Parse("{\"days\":59,\"today\":false}"));
            // The start edit sets 59 signed days before the client loads, so the calendar opens
            // due on day 60.
            DailyCheckInController calendar = TestGame.Panel<DailyCheckInController>(EUiPanel.DailyCheckIn);
            Assert.True(TestGame.Wait(() => calendar.gameObject.activeInHierarchy));
            EngineHost.Frame();
            int crystal = town.CrystalNumber;
            Assert.True(calendar.ButtonGet.Click());
            Assert.True(TestGame.Wait(() => mGame.Server.SignDays == 60));
            // Day 30 of a month pays 150 crystals.
            Assert.Equal(crystal + 150, town.CrystalNumber);
            // After the claim, CountDownTime holds the seconds to the next day, so it lies between
            // 1 and 86400 (24 * 60 * 60).
            Assert.InRange(GameApp.SignSystem.CountDownTime, 1, 24 * 60 * 60);
        }

        [Fact]
        public void SettingsChosenInTheirPanelComeBackAfterARestartAndTheMusicFollowsTheSlider()
        {
            mGame.StartToTown();
            // The settings panel is opened by its tap path under the main menu's player info.
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);
            // The language list: one toggle entry a language.
            Func<LanguageType, UIToggle> language = type => setting.ObjLanguageRoot.transform.Find(type.ToString()).GetComponent<UIToggle>();
            // English is on at start and French off; each toggle is found by its enum name under
            // ObjLanguageRoot.
            Assert.True(language(LanguageType.English).value);
            Assert.False(language(LanguageType.French).value);
            // The music is the one looping, playing AudioSource on the app object; Single fails if
            // there is none or more than one.
            AudioSource music = GameApp.msInstance.GetComponents<AudioSource>().Single(s => s.isPlaying && s.loop);
            // The sliders run from 0 to 1 and are saved as whole percents, so 0.25 becomes 25 and
            // 0.5 becomes 50 after the restart.
            setting.MusicSlider.value = 0.25f;
            setting.SoundSlider.value = 0.5f;
            setting.ToggleNotifications.value = false;
            setting.ToggleBangScreen.value = true;
            setting.ToggleFullScreen.value = true;
            // Screen.fullScreen follows the toggle at once, both on and off.
            Assert.True(Screen.fullScreen);
            setting.ToggleFullScreen.value = false;
            Assert.False(Screen.fullScreen);
            // Turning the French toggle on switches the language at once, in GameApp and in
            // Localization alike.
            language(LanguageType.French).value = true;
            // The music volume follows the slider, compared to 3 decimal places.
            Assert.Equal(0.25f, music.volume, 3);
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
            Assert.Equal("French", Localization.language);

            mGame.Restart();
            Assert.Equal(new[] { 25, 50, 1, 1, 1 }, new[] { LocalSaved.Instance.MusicVolume, LocalSaved.Instance.SoundVolume, LocalSaved.Instance.IsOpenPush, LocalSaved.Instance.BangScreen, LocalSaved.Instance.FullScreen });
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
            Assert.Equal("French", Localization.language);
            // After the restart a new looping source plays at the saved volume.
            Assert.Equal(0.25f, GameApp.msInstance.GetComponents<AudioSource>().Single(s => s.isPlaying && s.loop).volume, 3);
        }

        [Fact]
        public void ChatBarShowsTheChannelSendsTypedTextAndHidesAMutedSender()
        {
            // A town at palace 4, where the guide shows the chat bar.
            mGame.StartToTownAtPalace(4);
            // The bar is polled below because the guide shows it only after start.
            ChatController chat = TestGame.Panel<ChatController>(EUiPanel.Chat);
            // Opened with the main menu, it caught up with what was said before.
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 2));
            // The two earlier messages are shown in order on open; the second sender is the one
            // muted later.
            Assert.Equal(new[] { "Mira", "Spammer" }, chat.Icons.Select(i => i.LabelName.text));
            Assert.Equal("Anyone up for a raid?", chat.Icons[0].LabelText.text);
            // The send button appears only once the bar is shown, so the test waits before typing.
            Assert.True(TestGame.Wait(() => chat.ButtonSend.gameObject.activeInHierarchy));

            chat.InputMessage.value = "  Hello all ";
            // The text is trimmed on send: the leading and trailing spaces are dropped, as row 2
            // shows.
            chat.ButtonSend.Click();
            // With the guild toggle on, the next message goes out as type 2; the first went out as
            // type 1.
            chat.ToggleGuild.value = true;
            chat.InputMessage.value = "For the guild";
            chat.ButtonSend.Click();
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 4));
            // Skip(2) drops the two messages the server held before the test, leaving this test's
            // two sends.
            Assert.Equal(new long[] { 1, 2 }, mGame.Server.Chat.Skip(2).Select(m => m.type));
            Assert.Equal("Hello all", chat.Icons[2].LabelText.text);
            // The player's own row shows no mute button.
            Assert.Equal("Guest10001", chat.Icons[3].LabelName.text);
            Assert.False(chat.Icons[3].ButtonMute.gameObject.activeSelf);
            // The input is cleared after a send.
            Assert.Equal(string.Empty, chat.InputMessage.value);

            // Nothing typed, or too long a text, is not sent.
            chat.ButtonSend.Click();
            // One character over MAX_INPUT_COUNT is refused.
            chat.InputMessage.value = new string('x', ChatSystem.MAX_INPUT_COUNT + 1);
            chat.ButtonSend.Click();
            EngineHost.Frames(5);
            // After five frames the server still counts only the two earlier sends, so neither
            // blocked click sent anything.
            Assert.Equal(2, mGame.Count(GameServer.SPEAK_ID));

            // Muting a sender takes their rows out and keeps their next messages out, and the
            // catch-up point follows only the messages kept, and only forward.
            chat.Icons[1].ButtonMute.Click();
            // Muting drops the second sender's row, leaving the first sender and the player's two
            // messages.
            Assert.Equal(new[] { "Mira", "Guest10001", "Guest10001" }, chat.Icons.Select(i => i.LabelName.text));
            // LastReceiveTime marks the newest kept message, and the pushes below are timed from
            // it.
            long last = GameApp.ChatSystem.LastReceiveTime;
            // One push holds a kept message 100 seconds on and a muted one 200 seconds on; type 2
            // with op 1 is the same form the mail box's battle share sends.
            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request
            {
                msgs = new List<guild.MsgData>
                {
                    new guild.MsgData { type = 2, uid = 10002, name = "Mira", op = 1, op_data = "r7", timestamp = last + 100 },
                    new guild.MsgData { type = 1, uid = 10003, name = "Spammer", msg = "More crystals", timestamp = last + 200 },
                },
            });
            // Only the kept message adds a row, so 3 rows become 4.
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 4));
            Assert.Equal("Mira", chat.Icons[3].LabelName.text);
            // The catch-up point moves to last + 100 and not last + 200, since the muted message
            // is not counted; LocalSaved holds the same value.
            Assert.Equal(last + 100, GameApp.ChatSystem.LastReceiveTime);
            Assert.Equal(last + 100, LocalSaved.Instance.LastReceiveTime);
            // A later push with an older timestamp, last + 50, is still shown as a row.
            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request { msgs = new List<guild.MsgData> { new guild.MsgData { type = 1, uid = 10002, name = "Mira", msg = "Late", timestamp = last + 50 } } });
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 5));
            // It does not move the catch-up point back, which stays at last + 100.
            Assert.Equal(last + 100, GameApp.ChatSystem.LastReceiveTime);
            // A shared battle offers its replay.
            Assert.True(chat.Icons[3].ButtonReplay.gameObject.activeSelf);
            Assert.False(chat.Icons[0].ButtonReplay.gameObject.activeSelf);
            // The engine host logged no exception during the whole test.
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
