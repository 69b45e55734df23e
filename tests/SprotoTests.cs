using System;
using System.Collections.Generic;
using Sproto;
using SprotoType;
using Xunit;

namespace Game.Tests
{
    public class SprotoTests
    {
        [Fact]
        public void TownRoundTripKeepsEveryField()
        {
            var town = new town.Town();
            town.profile = new town.TownProfile { name = "Alice", castle_level = 7, castle_theme = new town.TownTheme { castle_skin = 101 } };
            town.layout = new Dictionary<long, town.BuildingProfile>();
            town.layout.Add(257, new town.BuildingProfile { bid = 257, x = 3, y = 4, level = 2 });
            town.layout.Add(513, new town.BuildingProfile { bid = 513, x = -1, y = 0, level = 5000000000 });
            town.training = new town.TrainingProduce { troops = new List<common.Troop> { new common.Troop { troop_type = 2, count = 40 } }, timestamp = 1700000000 };
            town.welfare = new town.Welfare { welfare_2_payed = new List<string> { "a", "", "é" }, time_recharge_level = 3 };

            var back = new town.Town(town.encode());

            Assert.Equal("Alice", back.profile.name);
            Assert.Equal(7, back.profile.castle_level);
            Assert.False(back.profile.HasCastle_style);
            Assert.Equal(101, back.profile.castle_theme.castle_skin);
            Assert.Equal(new long[] { 257, 513 }, new List<long>(back.layout.Keys).ToArray());
            Assert.Equal(-1, back.layout[513].x);
            Assert.True(back.layout[513].HasY);
            Assert.Equal(5000000000, back.layout[513].level);
            Assert.Equal(40, back.training.troops[0].count);
            Assert.Equal(1700000000, back.training.timestamp);
            Assert.Equal(new[] { "a", "", "é" }, back.welfare.welfare_2_payed.ToArray());
            Assert.Equal(3, back.welfare.time_recharge_level);
            Assert.False(back.HasLayout_ext);
            Assert.Equal(town.ToString(), back.ToString());
        }

        [Fact]
        public void PackageHeaderSplitsFromItsBody()
        {
            var header = new Package { type = 6, session = 3 };
            var body = new PlatformLogin.request { platform = 1, token = "t0k", ud = new common.PlatformCommon { lang = "English" }, client_channel = "store" };
            byte[] headerBytes = header.encode();
            byte[] bodyBytes = body.encode();
            Assert.Equal(new byte[] { 2, 0, 14, 0, 8, 0 }, headerBytes);

            byte[] buffer = new byte[headerBytes.Length + bodyBytes.Length];
            headerBytes.CopyTo(buffer, 0);
            bodyBytes.CopyTo(buffer, headerBytes.Length);

            var readHeader = new Package();
            long used = readHeader.init(buffer);
            Assert.Equal(headerBytes.Length, used);
            Assert.Equal(6, readHeader.type);
            Assert.Equal(3, readHeader.session);

            var protocols = new ProtocolFunctionDictionary();
            protocols.SetRequest<PlatformLogin.request>(6);
            var readBody = (PlatformLogin.request)protocols.GenRequest((int)readHeader.type, buffer, (int)used);
            Assert.Equal(1, readBody.platform);
            Assert.Equal("t0k", readBody.token);
            Assert.Equal("English", readBody.ud.lang);
            Assert.Equal("store", readBody.client_channel);
            Assert.False(readBody.HasAccount_id);
            Assert.Null(protocols.GenResponse(6, buffer, (int)used));
        }

        [Fact]
        public void LargeAndNegativeIntegersGoToTheDataPartAfterSkippedTags()
        {
            // The numbers of example 6 of the sproto wire protocol, on tags 2 and 4.
            var theme = new town.TownTheme { castle_bg = 100000, castle_bg_on = -10000000000 };
            byte[] expected = {
                0x04, 0x00, 0x03, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00,
                0x04, 0x00, 0x00, 0x00, 0xA0, 0x86, 0x01, 0x00,
                0x08, 0x00, 0x00, 0x00, 0x00, 0x1C, 0xF4, 0xAB, 0xFD, 0xFF, 0xFF, 0xFF,
            };
            Assert.Equal(expected, theme.encode());

            var back = new town.TownTheme(expected);
            Assert.False(back.HasCastle_skin);
            Assert.False(back.HasCastle_skin_on);
            Assert.Equal(100000, back.castle_bg);
            Assert.Equal(-10000000000, back.castle_bg_on);
        }

        [Fact]
        public void OnlyValuesBelow0x7fffStayInTheFieldWord()
        {
            var inline = new town.TroopLevel { troop_type = 0, level = 0x7ffe };
            // Tags start at 1, so a word skipping tag 0 comes first.
            Assert.Equal(new byte[] { 3, 0, 1, 0, 2, 0, 0xFE, 0xFF }, inline.encode());

            var data = new town.TroopLevel { level = 0x7fff };
            byte[] bytes = data.encode();
            Assert.Equal(new byte[] { 2, 0, 3, 0, 0, 0, 4, 0, 0, 0, 0xFF, 0x7F, 0, 0 }, bytes);
            Assert.Equal(0x7fff, new town.TroopLevel(bytes).level);
        }
    }
}
