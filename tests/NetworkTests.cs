/*
 * Tests login, account persistence, delay reporting and server pushes over the client's connection
 * to GameServer. Each test gets a fresh TestGame from the field initializer, and xUnit calls
 * Dispose after the test to tear it down. mServer is taken from that game, so tests can change the
 * server's state and count the messages it received by id. Restart and NewProcess model a later
 * run that reads the saved account file.
 */
using System;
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

        private static XTable AccountFile()
        {
            // Reads the saved account file back as a Lua table, so tests check what a later run
            // would load.
            return XDataExchange.Lua.GetTable(XFile.LoadPersisitentFile(CommonSettings.AccountFile));
        }

        [Fact]
        public void FirstRunCreatesAGuestAndTheNextRunLogsInWithIt()
        {
            LoadingController loading = mGame.Start();
            // With no saved account, the loading screen shows the local server and the login
            // choices.
            Assert.Equal("Local", loading.m_label_server_name.text);
            Assert.True(loading.ObjLoginSelf.activeSelf);
            loading.m_button_guest.Click();
            // The loading controller is a Unity object and compares equal to null once destroyed,
            // which marks the end of loading.
            Assert.True(TestGame.Wait(() => loading == null));

            Assert.True(GameApp.GameWorld.CurrentTown.mIsInitOver);
            Assert.Equal("Guest10001", GameApp.GameWorld.PlayerTown.NickName);
            // The guest's account id and the server's token are written to the account file, and
            // exactly one create request was sent.
            Assert.Equal(10001, AccountFile().Int("AccountId"));
            Assert.Equal(mServer.Token, AccountFile().String("CheckString"));
            Assert.Equal(1, mGame.Count(GameServer.CREATE_ID));

            // The restart logs in from the file: no second create request, but a second platform
            // login and a second town load.
            mGame.Restart(true);
            Assert.Equal(10001, GameApp.AccountSystem.mAccountId);
            Assert.True(GameApp.GameWorld.CurrentTown.mIsInitOver);
            Assert.Equal(1, mGame.Count(GameServer.CREATE_ID));
            Assert.Equal(2, mGame.Count(GameServer.PLATFORM_LOGIN_ID));
            Assert.Equal(2, mGame.Count((int)EServerMsgId.LC_LOAD_TOWN));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void LoginWithATokenTheServerNoLongerKnowsIsRefused()
        {
            mGame.StartToTown();
            // Switching the server's account makes the saved token unknown to it.
            mServer.SetAccount("another-device");

            // Closing without retry stops the client from reconnecting on its own before the new
            // process starts.
            GameApp.Client.CloseConnectionWithoutRetry();
            TestGame.NewProcess();
            LoadingController loading = mGame.Start();

            Assert.True(loading.ObjLoginSelf.activeSelf);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.WindowOneButton));
            // A refused login resets the saved account type to -1, opens a one-button window and
            // loads no town, so the load count stays at the first run's 1.
            Assert.Equal(-1, LocalSaved.Instance.AccountType);
            Assert.Null(GameApp.GameWorld.CurrentTown);
            Assert.Equal(1, mGame.Count((int)EServerMsgId.LC_LOAD_TOWN));
        }

        [Fact]
        public void EveryThreeHundredSecondsTheReconnectCountIsReported()
        {
            mGame.StartToTown();

            // 290 one-second frames stay under the 300-second interval; the chat round trip makes
            // sure earlier messages reached the server before checking that no report has arrived.
            EngineHost.Frames(290, 1f);
            GameApp.ChatSystem.SendWorldChat("after");
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.SPEAK_ID) == 1));
            Assert.Empty(mServer.DelayReports);
            // 11 more seconds pass the 300 mark, so exactly one report arrives.
            EngineHost.Frames(11, 1f);
            Assert.True(TestGame.Wait(() => mServer.DelayReports.Count == 1));

            // The report's first delay has type 3 and carries the total reconnect count.
            Assert.Equal(3, mServer.DelayReports[0].delays[0].dtype);
            Assert.Equal(NetConnection.ReconnectTotal, mServer.DelayReports[0].delays[0].dvalue);
        }

        [Fact]
        public void ALockedAccountsLoginStopsBeforeTheTown()
        {
            // The saved account's automatic login at the next start is locked.
            mGame.StartToTown();
            mServer.Locked = true;
            // Counts are taken before the restart so the checks below measure only the new run.
            int loads = mGame.Count((int)EServerMsgId.LC_LOAD_TOWN);
            int logins = mGame.Count(GameServer.PLATFORM_LOGIN_ID);
            GameApp.Client.CloseConnectionWithoutRetry();
            TestGame.NewProcess();
            mGame.Start();
            // Waits for the new login and for the login listening flag to clear; the chat round
            // trip then flushes messages so the lock panel check does not race them.
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.PLATFORM_LOGIN_ID) > logins && !GameApp.AccountSystem.mIsStartLinsenlogin));
            GameApp.ChatSystem.SendWorldChat("after");
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.SPEAK_ID) == 1));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.AccountLock));
            // Loading never finishes, and no new town load was requested.
            Assert.NotEqual(ELodingState.Finished, GameApp.GameWorld.mLoadingState);
            Assert.Equal(loads, mGame.Count((int)EServerMsgId.LC_LOAD_TOWN));
        }

        [Fact]
        public void BanNoticeShowsTheBannedTip()
        {
            mGame.StartToTown();
            mServer.Push((int)EServerMsgId.LC_BAN_SPEAK_NOTIFY, new BanSpeakNofity.request { end_ts = 1700000000 });
            Assert.True(TestGame.Wait(() => GameApp.GameGui.Alert.CurrentText != null));
            // The ban push shows the localized banned-chat tip in the alert.
            Assert.Equal(Localization.Get("Tips_Chat_Banned"), GameApp.GameGui.Alert.CurrentText);
        }
    }
}
