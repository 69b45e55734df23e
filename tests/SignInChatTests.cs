using System;
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SignInChatTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();

        public SignInChatTests()
        {
            // A new player's save: no chat seen yet.
            LocalSaved.Instance.LastReceiveTime = 0;
        }

        public void Dispose()
        {
            mGame.Dispose();
            GameApp.msLanguage = LanguageType.English;
            LocalSaved.Instance.Language = 0;
        }

        private static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        // The game started again in the same place: the statics of the process start over as a new
        // process's would.
        private void Restart(Action beforeStart = null)
        {
            EngineHost.Reset();
            if (beforeStart != null)
            {
                beforeStart();
            }
            GameApp.msLanguage = LanguageType.English;
            LocalSaved.Instance.Language = 0;
            LocalSaved.Instance.MusicVolume = 60;
            LocalSaved.Instance.SoundVolume = 100;
            mGame.Start();
            Assert.True(TestGame.Wait(() => GameApp.GameWorld.PlayerTown != null && GameApp.GameWorld.PlayerTown.mIsInitOver));
        }

        [Fact]
        public void SignInPanelsOpenAsTheServersDayTurnsAndEachDayIsClaimedOnce()
        {
            Town town = mGame.StartToTown();
            DailyCheckIn7Controller seven = Panel<DailyCheckIn7Controller>(EUiPanel.DailyCheckIn7);
            // Day 1 of both was claimed today: nothing opens.
            Assert.True(TestGame.Wait(() => GameApp.SignSystem.SignInfoDic.Count == SignSystem.SignDays));
            Assert.False(GameApp.SignSystem.CanSign);
            Assert.False(GameApp.SignSystem.CanSign7Day);
            Assert.Equal(IconState.GetAble, GameApp.SignSystem.SignInfoDic[2].State);

            // The next day's reset opens the 7-day panel on day 2 (the guide over a new town may
            // hide it later).
            mGame.Server.NewDay();
            Assert.True(TestGame.Wait(() => seven.gameObject.activeInHierarchy));
            EngineHost.Frame();
            Assert.Equal("Crystal", seven.Sign7InfoList[1].ResourcePic.spriteName);
            int crystal = town.CrystalNumber;
            Assert.True(seven.ButtonGet.Click());
            Assert.True(TestGame.Wait(() => mGame.Server.Sign7Days == 2));
            Assert.Equal(crystal + 20, town.CrystalNumber);
            Assert.True(seven.Sign7InfoList[1].AlreadyGet.activeSelf);
            Assert.False(seven.ButtonGet.gameObject.activeSelf);
            // Its back closes it; the next day it opens again with its button for day 3.
            Assert.True(seven.ReturnBack());
            Assert.False(seven.gameObject.activeSelf);
            mGame.Server.NewDay();
            Assert.True(TestGame.Wait(() => seven.gameObject.activeSelf));
            Assert.True(seven.ButtonGet.Click());
            Assert.True(TestGame.Wait(() => mGame.Server.Sign7Days == 3));
            Assert.True(seven.ReturnBack());

            // On the next start the calendar opens on its due day 2, which pays once.
            Restart();
            DailyCheckInController calendar = Panel<DailyCheckInController>(EUiPanel.DailyCheckIn);
            Assert.True(TestGame.Wait(() => calendar.gameObject.activeInHierarchy));
            EngineHost.Frame();
            town = GameApp.GameWorld.PlayerTown;
            Assert.Equal(SignSystem.SignDays, calendar.DailyRewardInfoList.Count);
            Assert.False(Panel<DailyCheckIn7Controller>(EUiPanel.DailyCheckIn7).gameObject.activeSelf);
            // Day 2 pays meat.
            int meat = town.MeatStockTotal;
            Assert.True(calendar.ButtonGet.Click());
            Assert.False(calendar.ButtonGet.Click());
            // The calendar's subscriber button shows the month cards, each on sale.
            Assert.True(calendar.ActivityVipButton.Click());
            MonthCardsController cards = Panel<MonthCardsController>(EUiPanel.MonthCards);
            Assert.True(cards.gameObject.activeInHierarchy);
            Assert.Equal(new[] { true, true }, cards.ButtonBuy.Select(b => b.gameObject.activeSelf));
            Assert.Equal(new[] { false, false }, cards.ButtonReceive.Select(b => b.gameObject.activeSelf));
            Assert.True(TestGame.Wait(() => mGame.Server.SignDays == 2));
            Assert.Equal(meat + GameApp.SignSystem.SignInfoDic[2].NumberOrHeroTID, town.MeatStockTotal);
            Assert.Equal(IconState.Geted, GameApp.SignSystem.SignInfoDic[2].State);
        }

        [Fact]
        public void VolumesAndLanguageComeBackAfterARestartAndTheMusicFollowsTheSlider()
        {
            mGame.StartToTown();
            SettingController setting = Panel<SettingController>(EUiPanel.Setting);
            GameApp.GameGui.OpenUI(EUiPanel.Setting);
            EngineHost.Frames(2);
            AudioSource music = GameApp.msInstance.GetComponents<AudioSource>().Single(s => s.isPlaying && s.loop);
            setting.MusicSlider.value = 0.25f;
            setting.SoundSlider.value = 0.5f;
            Assert.Equal(0.25f, music.volume, 3);
            // The language chosen in an earlier session, saved with the settings of every server.
            LocalSaved.Instance.Language = (int)LanguageType.French;
            LocalSaved.Instance.SaveServerList();

            // The localization data holds French.
            Restart(() => Localization.Set("French", new Dictionary<string, string> { { "Setting", "Réglages" } }));
            Assert.Equal(25, LocalSaved.Instance.MusicVolume);
            Assert.Equal(50, LocalSaved.Instance.SoundVolume);
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
            Assert.Equal("Réglages", Localization.Get("Setting"));
            Assert.Equal(0.25f, GameApp.msInstance.GetComponents<AudioSource>().Single(s => s.isPlaying && s.loop).volume, 3);
        }

        // A town at palace 4, where the guide shows the chat bar.
        private Town StartToTownAtPalace4()
        {
            return mGame.StartToTownAtPalace(4);
        }

        [Fact]
        public void ChatBarShowsTheChannelSendsTypedTextAndHidesAMutedSender()
        {
            StartToTownAtPalace4();
            ChatController chat = Panel<ChatController>(EUiPanel.Chat);
            // Opened with the main menu, it caught up with what was said before.
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 2));
            Assert.Equal(new[] { "Mira", "Spammer" }, chat.Icons.Select(i => i.LabelName.text));
            Assert.Equal("Anyone up for a raid?", chat.Icons[0].LabelText.text);
            Assert.True(TestGame.Wait(() => chat.ButtonSend.gameObject.activeInHierarchy));

            chat.InputMessage.value = "  Hello all ";
            chat.ButtonSend.Click();
            chat.ToggleGuild.value = true;
            chat.InputMessage.value = "For the guild";
            chat.ButtonSend.Click();
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 4));
            Assert.Equal(new long[] { 1, 2 }, mGame.Server.Chat.Skip(2).Select(m => m.type));
            Assert.Equal("Hello all", chat.Icons[2].LabelText.text);
            Assert.Equal("Guest10001", chat.Icons[3].LabelName.text);
            Assert.False(chat.Icons[3].ButtonMute.gameObject.activeSelf);
            Assert.Equal(string.Empty, chat.InputMessage.value);

            // Nothing typed, or too long a text, is not sent.
            chat.ButtonSend.Click();
            chat.InputMessage.value = new string('x', ChatSystem.MAX_INPUT_COUNT + 1);
            chat.ButtonSend.Click();
            EngineHost.Frames(5);
            Assert.Equal(2, mGame.Count(GameServer.SPEAK_ID));

            // Muting a sender takes their rows out and keeps their next messages out.
            chat.Icons[1].ButtonMute.Click();
            Assert.Equal(new[] { "Mira", "Guest10001", "Guest10001" }, chat.Icons.Select(i => i.LabelName.text));
            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request
            {
                msgs = new List<guild.MsgData>
                {
                    new guild.MsgData { type = 1, uid = 10003, name = "Spammer", msg = "More crystals", timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                    new guild.MsgData { type = 2, uid = 10002, name = "Mira", op = 1, op_data = "r7", timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                },
            });
            Assert.True(TestGame.Wait(() => chat.Icons.Count == 4));
            Assert.Equal("Mira", chat.Icons[3].LabelName.text);
            // A shared battle offers its replay.
            Assert.True(chat.Icons[3].ButtonReplay.gameObject.activeSelf);
            Assert.False(chat.Icons[0].ButtonReplay.gameObject.activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
