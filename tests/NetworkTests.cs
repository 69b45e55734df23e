using System;
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();
        private readonly GameServer mServer;

        public NetworkTests()
        {
            mServer = mGame.Server;
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        private static bool Wait(Func<bool> cond)
        {
            return TestGame.Wait(cond);
        }

        private int Count(int id)
        {
            return mGame.Count(id);
        }

        private LoadingController Start()
        {
            LoadingController loading = mGame.Start();
            Assert.Equal("Local", loading.m_label_server_name.text);
            return loading;
        }

        private void StartToTown()
        {
            mGame.StartToTown();
        }

        private void Connect()
        {
            mGame.Connect();
        }

        private static XTable AccountFile()
        {
            return XDataExchange.Lua.GetTable(XFile.LoadPersisitentFile(CommonSettings.AccountFile));
        }

        [Fact]
        public void FirstRunCreatesAGuestAndTheNextRunLogsInWithIt()
        {
            LoadingController loading = Start();
            Assert.True(loading.ObjLoginSelf.activeSelf);
            loading.m_button_guest.Click();
            Assert.True(Wait(() => loading == null));

            Assert.True(GameApp.GameWorld.CurrentTown.mIsInitOver);
            Assert.Equal("Guest10001", GameApp.GameWorld.PlayerTown.NickName);
            Assert.Equal(10001, AccountFile().Int("AccountId"));
            Assert.Equal(mServer.Token, AccountFile().String("CheckString"));
            Assert.Equal(1, Count(GameServer.CREATE_ID));

            EngineHost.Reset();
            Assert.True(Start() == null);
            Assert.Equal(10001, GameApp.AccountSystem.mAccountId);
            Assert.True(GameApp.GameWorld.CurrentTown.mIsInitOver);
            Assert.Equal(1, Count(GameServer.CREATE_ID));
            Assert.Equal(2, Count(GameServer.PLATFORM_LOGIN_ID));
            Assert.Equal(2, Count((int)EServerMsgId.LC_LOAD_TOWN));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void LoginWithATokenTheServerNoLongerKnowsIsRefused()
        {
            StartToTown();
            mServer.SetAccount("another-device");

            EngineHost.Reset();
            LoadingController loading = Start();

            Assert.True(loading.ObjLoginSelf.activeSelf);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.WindowOneButton));
            Assert.Equal(-1, LocalSaved.Instance.AccountType);
            Assert.Null(GameApp.GameWorld.CurrentTown);
            Assert.Equal(1, Count((int)EServerMsgId.LC_LOAD_TOWN));
        }

        [Fact]
        public void EveryThreeHundredSecondsTheReconnectCountIsReported()
        {
            Connect();

            EngineHost.Frames(290, 1f);
            GameApp.ChatSystem.SendWorldChat("after");
            Assert.True(Wait(() => Count(530) == 1));
            Assert.Empty(mServer.DelayReports);
            EngineHost.Frames(11, 1f);
            Assert.True(Wait(() => mServer.DelayReports.Count == 1));

            Assert.Equal(3, mServer.DelayReports[0].delays[0].dtype);
            Assert.Equal(NetConnection.ReconnectTotal, mServer.DelayReports[0].delays[0].dvalue);
        }

        [Fact]
        public void ALockedAccountsLoginStopsBeforeTheTown()
        {
            // The saved account's automatic login at the next start is locked.
            StartToTown();
            mServer.Locked = true;
            int loads = Count((int)EServerMsgId.LC_LOAD_TOWN);
            int logins = Count(GameServer.PLATFORM_LOGIN_ID);
            EngineHost.Reset();
            GameScene.Load();
            LoadingController loading = GameObject.Find("UI Root/Loading").GetComponent<LoadingController>();
            Assert.True(Wait(() => loading.m_obj_server.activeSelf));
            loading.m_button_start.Click();
            Assert.True(Wait(() => Count(GameServer.PLATFORM_LOGIN_ID) > logins && !GameApp.AccountSystem.mIsStartLinsenlogin));
            GameApp.ChatSystem.SendWorldChat("after");
            Assert.True(Wait(() => Count(530) == 1));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.AccountLock));
            Assert.NotEqual(ELodingState.Finished, GameApp.GameWorld.mLoadingState);
            Assert.Equal(loads, Count((int)EServerMsgId.LC_LOAD_TOWN));
        }

        private static guild.MsgData Msg(string name, long time)
        {
            return new guild.MsgData { type = 1, name = name, msg = "hi " + name, timestamp = time };
        }

        [Fact]
        public void ChatFromAMutedSenderIsDroppedAndTheCatchUpPointMovesOnlyForward()
        {
            mGame.StartToTownAtPalace(4);
            ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
            Assert.True(Wait(() => chat.Icons.Count == 2));
            Assert.Equal("Spammer", chat.Icons[1].LabelName.text);
            chat.Icons[1].ButtonMute.Click();
            long last = GameApp.ChatSystem.LastReceiveTime;

            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request { msgs = new List<guild.MsgData> { Msg("Ann", last + 100), Msg("Spammer", last + 200) } });
            Assert.True(Wait(() => chat.Icons.Count == 2 && chat.Icons[1].LabelName.text == "Ann"));
            Assert.Equal(last + 100, GameApp.ChatSystem.LastReceiveTime);
            Assert.Equal(last + 100, LocalSaved.Instance.LastReceiveTime);

            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request { msgs = new List<guild.MsgData> { Msg("Spammer", last + 400) } });
            mGame.Server.Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request { msgs = new List<guild.MsgData> { Msg("Cid", last + 50) } });
            Assert.True(Wait(() => chat.Icons.Count == 3));
            Assert.Equal("Cid", chat.Icons[2].LabelName.text);
            Assert.Equal(last + 100, GameApp.ChatSystem.LastReceiveTime);
        }

        [Fact]
        public void BanNoticeShowsTheBannedTip()
        {
            Connect();
            mServer.Push((int)EServerMsgId.LC_BAN_SPEAK_NOTIFY, new BanSpeakNofity.request { end_ts = 1700000000 });
            Assert.True(Wait(() => GameApp.GameGui.Alert.CurrentText != null));
            Assert.Equal(Localization.Get("Tips_Chat_Banned"), GameApp.GameGui.Alert.CurrentText);
        }

        [Fact]
        public void InputLengthCountsEachMultiByteCharacterAsTwo()
        {
            Assert.Equal(12, ChatSystem.CalculateInputCharacterCount("Привет"));
            Assert.Equal(3, ChatSystem.CalculateInputCharacterCount("a中"));
            Assert.Equal(3, ChatSystem.CalculateInputCharacterCount("😀a"));
            Assert.True(ChatSystem.IsInputCharacterValidate(new string('a', 120)));
            Assert.False(ChatSystem.IsInputCharacterValidate(new string('a', 121)));
            Assert.True(ChatSystem.IsInputCharacterValidate(new string('Ж', 60)));
            Assert.False(ChatSystem.IsInputCharacterValidate(new string('Ж', 60) + "a"));
        }
    }
}
