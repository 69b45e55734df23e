using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests
    {
        public ConfigTests()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }

        private static string Sheet(string header, params string[] rows)
        {
            return header + "\r\n" + string.Join("\r\n", rows) + "\r\n";
        }

        // A PayTemplate row: 46 columns, numbers 0 and texts empty unless given.
        private static string PayRow(int id, int channel, string name, int productType, string payId, string productId)
        {
            int[] texts = { 2, 6, 13, 14, 18, 20, 22, 23, 24, 25, 26, 27, 28, 29, 32, 33, 36, 45 };
            string[] cells = Enumerable.Range(0, 46).Select(i => texts.Contains(i) ? "" : "0").ToArray();
            cells[0] = id.ToString();
            cells[1] = channel.ToString();
            cells[2] = name;
            cells[4] = productType.ToString();
            cells[6] = payId;
            cells[29] = productId;
            cells[42] = "0.5";
            return string.Join("\t", cells);
        }

        [Fact]
        public void PayTablesAnswerForTheCurrentChannelOnly()
        {
            int own = (int)CommonSettings.ServerType;
            int other = own + 1;
            PayTemplate.msInstance.LoadDataSheet(Sheet("header",
                PayRow(1, own, "Crystal_1", (int)EPayProductType.Crystal, "pay_1", "com.crystal1"),
                PayRow(2, own, "Card", (int)EPayProductType.MonthCard, "pay_2", "com.card"),
                PayRow(3, own, "Worker", (int)EPayProductType.Package, "pay_3", "com.worker"),
                PayRow(4, other, "Crystal_1", (int)EPayProductType.Crystal, "pay_1", "other.crystal1")));

            Assert.Equal(new[] { "com.card", "com.crystal1", "com.worker" }, PayTemplate.ProductIdDic.Keys.OrderBy(k => k));
            Assert.Equal(3, PayTemplate.PayIdDic["pay_3"].TemplateID);
            Assert.Equal(3, PayTemplate.PackageList["Worker"].TemplateID);
            Assert.Equal(2, PayTemplate.MonthCardList["Card"].TemplateID);
            Assert.False(PayTemplate.ProductIdDic.ContainsKey("other.crystal1"));

            PayTemplate.msInstance.LoadDataSheet(Sheet("header", PayRow(5, own, "Crystal_2", (int)EPayProductType.Crystal, "pay_5", "com.crystal2")));
            Assert.Equal(new[] { "com.crystal2" }, PayTemplate.ProductIdDic.Keys);
        }

        [Fact]
        public void PassiveSkillLevelsChainToTheTopAndWelfareKeepsItsWindow()
        {
            string header = "TemplateID\tName1\tName2\tUpdateUse\tLevel\tType\tTarget1\tEffect1\tTarget2\tEffect2\tEnableInBattle\tIcon\tInformation1\tInformation2\tInfoNumber1\tInfoNumber2";
            PassiveSkillTemplate.msInstance.LoadDataSheet(Sheet(header,
                "1\tT\tT\t10001,1000\t1\t1\tall\t5\t\t0\ttrue\tI\tA\tB\t5\t",
                "2\tT\tT\t10001,2000\t2\t1\tall\t10\t\t0\ttrue\tI\tA\tB\t10\t"));

            Assert.Same(PassiveSkillTemplate.GetTemplate(2), PassiveSkillTemplate.GetTemplate(1).NextLevelTemplate);
            Assert.Null(PassiveSkillTemplate.GetTemplate(2).NextLevelTemplate);

            string welfare = "TemplateID\tWelfareType\tClientType\tEnable\tConfigs\tStartTs\tEndTs\tBigImage\tSmallImage\tName\tDiscount";
            WelfareTemplate.msInstance.LoadDataSheet(Sheet(welfare,
                "1\t1\t1\ttrue\t1,2\t0\t0\tB\tS\tN\t0",
                "2\t2\t1\ttrue\t4,5\t1000\t2000\tB\tS\tN\t0"));
            Assert.True(WelfareTemplate.GetTemplate(1).IsEnable(5));
            Assert.True(WelfareTemplate.GetTemplate(2).IsEnable(2000));
            Assert.False(WelfareTemplate.GetTemplate(2).IsEnable(2001));
        }

        [Fact]
        public void LocalSavedWritesItsFilesAndKeepsFieldsMissingFromThem()
        {
            GameScene.Load();
            LocalSaved saved = new LocalSaved();
            saved.ServerId = 7;
            saved.MusicVolume = 40;
            saved.PalaceLevel = 4;
            saved.Mails = "mail-1";
            saved.SaveServerList();
            saved.SavedFile();
            saved.SaveMail();
            XFile.CreatePersisitentFile("Account7/TimesLimit.data", "{ AccountId0 = \"0\", ResetTimeString = \"2026-12-01\", SummerHeroNum1 = 9 }");

            LocalSaved loaded = new LocalSaved();
            loaded.BuildNews = "kept";
            loaded.LoadServerList();
            loaded.LoadSaveFile();
            loaded.LoadMail();
            loaded.LoadTimeLimitFile();

            Assert.True(XFile.IsExistsPersisitentFile("Account7/LocalSaved.data"));
            Assert.True(XFile.IsExistsPersisitentFile("Server/List.data"));
            Assert.Equal(7, loaded.ServerId);
            Assert.Equal(40, loaded.MusicVolume);
            Assert.Equal(4, loaded.PalaceLevel);
            Assert.Equal("mail-1", loaded.Mails);
            Assert.Equal("2026-12-01", loaded.ResetTimeString);

            XFile.CreatePersisitentFile("Account7/LocalSaved.data", "{ PlayerLevel = 12 }");
            loaded.LoadSaveFile();
            Assert.Equal(12, loaded.PlayerLevel);
            Assert.Equal(4, loaded.PalaceLevel);
        }
    }
}
