/*
 * Groups shared Sproto structures: a Checksum of eleven long resource counters, a GiftReward pair
 * of type and amount, a PlatformCommon of three client strings, and a Troop pair of type and
 * count. Every structure keeps one presence bit per field, set by the property setter. Encode
 * writes only present fields, each with a tag one above its bit index; decode maps each tag back
 * through the same setter and skips unknown tags. ToString prints the present fields in that same
 * order. The outer common type has no fields of its own, so its encoding is empty and decoding it
 * discards everything.
 */
namespace SprotoType {
using Sproto;
using System.Collections.Generic;
public class common : Sproto.SprotoTypeBase {
    private const int max_field_count = 0 ;
    public common() : base(max_field_count) {}
    /// <summary>
    /// Decodes at once; since the outer type knows no tags, all input is skipped.
    /// </summary>
    public common(byte[] buffer) : base(max_field_count, buffer) {
        decode();
    }

    /// <summary>
    /// An absent counter reads as 0, so a caller that must tell a zero count from one that was not
    /// sent checks the matching Has property.
    /// </summary>
    public class Checksum : Sproto.SprotoTypeBase {
        private const int max_field_count = 12 ;
        /// <summary>
        /// Backing values, each meaningful only when its presence bit is set; the bit index follows
        /// declaration order, from 0 for _crystal to 10 for _activity_point.
        /// </summary>
        private long _crystal;
        private long _gold;
        private long _meat;
        private long _blood1;
        private long _blood2;
        private long _blood3;
        private long _blood4;
        private long _spirit;
        private long _hero_piece;
        private long _heart;
        private long _activity_point;
        public Checksum() : base(max_field_count) {}
        /// <summary>
        /// The base constructor takes the buffer first, so decode can read it immediately.
        /// </summary>
        public Checksum(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long crystal {
            get {
                return _crystal;
            }
            set {
                // Bit 0 is set even for 0, so a zero crystal count is still encoded as tag 1.
                has_field.set_field(0, true);
                _crystal = value;
            }
        }

        public bool HasCrystal {
            get {
                return has_field.has_field(0);
            }
        }

        public long gold {
            get {
                return _gold;
            }
            set {
                // gold is bit 1 and tag 2; meat, which follows, is bit 2 and tag 3.
                has_field.set_field(1, true);
                _gold = value;
            }
        }

        public bool HasGold {
            get {
                return has_field.has_field(1);
            }
        }

        public long meat {
            get {
                return _meat;
            }
            set {
                has_field.set_field(2, true);
                _meat = value;
            }
        }

        public bool HasMeat {
            get {
                return has_field.has_field(2);
            }
        }

        /// <summary>
        /// The four blood counters occupy bits 3 to 6 and tags 4 to 7, in order from blood1 to
        /// blood4.
        /// </summary>
        public long blood1 {
            get {
                return _blood1;
            }
            set {
                has_field.set_field(3, true);
                _blood1 = value;
            }
        }

        public bool HasBlood1 {
            get {
                return has_field.has_field(3);
            }
        }

        public long blood2 {
            get {
                return _blood2;
            }
            set {
                has_field.set_field(4, true);
                _blood2 = value;
            }
        }

        public bool HasBlood2 {
            get {
                return has_field.has_field(4);
            }
        }

        public long blood3 {
            get {
                return _blood3;
            }
            set {
                has_field.set_field(5, true);
                _blood3 = value;
            }
        }

        public bool HasBlood3 {
            get {
                return has_field.has_field(5);
            }
        }

        public long blood4 {
            get {
                return _blood4;
            }
            set {
                has_field.set_field(6, true);
                _blood4 = value;
            }
        }

        public bool HasBlood4 {
            get {
                return has_field.has_field(6);
            }
        }

        /// <summary>
        /// spirit is bit 7 and tag 8, and hero_piece after it is bit 8 and tag 9.
        /// </summary>
        public long spirit {
            get {
                return _spirit;
            }
            set {
                has_field.set_field(7, true);
                _spirit = value;
            }
        }

        public bool HasSpirit {
            get {
                return has_field.has_field(7);
            }
        }

        public long hero_piece {
            get {
                return _hero_piece;
            }
            set {
                has_field.set_field(8, true);
                _hero_piece = value;
            }
        }

        public bool HasHero_piece {
            get {
                return has_field.has_field(8);
            }
        }

        public long heart {
            get {
                return _heart;
            }
            set {
                has_field.set_field(9, true);
                _heart = value;
            }
        }

        public bool HasHeart {
            get {
                return has_field.has_field(9);
            }
        }

        /// <summary>
        /// activity_point is the last counter, at bit 10 and tag 11. Any field's bit and tag must
        /// agree across its setter, Has property, decode, encode and ToString, or a round trip
        /// loses it.
        /// </summary>
        public long activity_point {
            get {
                return _activity_point;
            }
            set {
                has_field.set_field(10, true);
                _activity_point = value;
            }
        }

        public bool HasActivity_point {
            get {
                return has_field.has_field(10);
            }
        }

        protected override void decode() {
            int tag = -1;
            // Loops until read_tag returns -1. Tag n is stored through its setter, which also
            // marks bit n-1, so a decoded Checksum reports Has only for the counters that were on
            // the wire. A tag seen twice keeps its last value.
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        crystal = deserialize.read_integer();
                        break;}
                case 2: {
                        gold = deserialize.read_integer();
                        break;}
                case 3: {
                        meat = deserialize.read_integer();
                        break;}
                case 4: {
                        blood1 = deserialize.read_integer();
                        break;}
                case 5: {
                        blood2 = deserialize.read_integer();
                        break;}
                case 6: {
                        blood3 = deserialize.read_integer();
                        break;}
                case 7: {
                        blood4 = deserialize.read_integer();
                        break;}
                case 8: {
                        spirit = deserialize.read_integer();
                        break;}
                case 9: {
                        hero_piece = deserialize.read_integer();
                        break;}
                case 10: {
                        heart = deserialize.read_integer();
                        break;}
                case 11: {
                        activity_point = deserialize.read_integer();
                        break;}
                // Tags outside 1 to 11 are skipped, so a sender with more counters still decodes
                // here.
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            // Example: with gold = 300 and heart = 2 set, only tags 2 and 10 are written. Decoding
            // that gives gold 300 and heart 2, with every other counter absent and reading 0.
            if (has_field.has_field (0)) {
                serialize.write_integer(crystal, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(gold, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(meat, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(blood1, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(blood2, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_integer(blood3, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_integer(blood4, 7);
            }
            if (has_field.has_field (7)) {
                serialize.write_integer(spirit, 8);
            }
            if (has_field.has_field (8)) {
                serialize.write_integer(hero_piece, 9);
            }
            if (has_field.has_field (9)) {
                serialize.write_integer(heart, 10);
            }
            if (has_field.has_field (10)) {
                serialize.write_integer(activity_point, 11);
            }
            return serialize.close();
        }

        override public string ToString() {
            // Example: the Checksum above prints {gold:300;heart:2;}. Absent counters are left out
            // rather than shown as 0.
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "crystal:" + crystal.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "gold:" + gold.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "meat:" + meat.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "blood1:" + blood1.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "blood2:" + blood2.ToString () + ";";
            }
            if (has_field.has_field (5)) {
                ret += "blood3:" + blood3.ToString () + ";";
            }
            if (has_field.has_field (6)) {
                ret += "blood4:" + blood4.ToString () + ";";
            }
            if (has_field.has_field (7)) {
                ret += "spirit:" + spirit.ToString () + ";";
            }
            if (has_field.has_field (8)) {
                ret += "hero_piece:" + hero_piece.ToString () + ";";
            }
            if (has_field.has_field (9)) {
                ret += "heart:" + heart.ToString () + ";";
            }
            if (has_field.has_field (10)) {
                ret += "activity_point:" + activity_point.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// type is bit 0 and tag 1, and amount is bit 1 and tag 2. Neither value is range-checked; both
    /// are stored exactly as set or received.
    /// </summary>
    public class GiftReward : Sproto.SprotoTypeBase {
        private const int max_field_count = 3 ;
        private long _type;
        private long _amount;
        public GiftReward() : base(max_field_count) {}
        public GiftReward(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long type {
            get {
                return _type;
            }
            set {
                has_field.set_field(0, true);
                _type = value;
            }
        }

        public bool HasType {
            get {
                return has_field.has_field(0);
            }
        }

        public long amount {
            get {
                return _amount;
            }
            set {
                has_field.set_field(1, true);
                _amount = value;
            }
        }

        public bool HasAmount {
            get {
                return has_field.has_field(1);
            }
        }

        protected override void decode() {
            int tag = -1;
            // Reads until read_tag returns -1; a repeated tag overwrites the earlier value, and
            // any tag other than 1 or 2 is skipped.
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        type = deserialize.read_integer();
                        break;}
                case 2: {
                        amount = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            // A reward with only amount set encodes as tag 2 alone; its decoded copy has HasType
            // false and type 0.
            if (has_field.has_field (0)) {
                serialize.write_integer(type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(amount, 2);
            }
            return serialize.close();
        }

        override public string ToString() {
            string ret = "{";
            // Example: type 2 and amount 50 print as {type:2;amount:50;}.
            if (has_field.has_field (0)) {
                ret += "type:" + type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "amount:" + amount.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Holds three client strings at bits 0 to 2 and tags 1 to 3. An unset string reads as null,
    /// the default for a string field.
    /// </summary>
    public class PlatformCommon : Sproto.SprotoTypeBase {
        private const int max_field_count = 4 ;
        private string _client_ip;
        private string _client_version;
        private string _lang;
        public PlatformCommon() : base(max_field_count) {}
        public PlatformCommon(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public string client_ip {
            get {
                return _client_ip;
            }
            set {
                // Assigning marks the field present whatever the value is.
                has_field.set_field(0, true);
                _client_ip = value;
            }
        }

        public bool HasClient_ip {
            get {
                return has_field.has_field(0);
            }
        }

        public string client_version {
            get {
                return _client_version;
            }
            set {
                has_field.set_field(1, true);
                _client_version = value;
            }
        }

        public bool HasClient_version {
            get {
                return has_field.has_field(1);
            }
        }

        public string lang {
            get {
                return _lang;
            }
            set {
                has_field.set_field(2, true);
                _lang = value;
            }
        }

        public bool HasLang {
            get {
                return has_field.has_field(2);
            }
        }

        protected override void decode() {
            int tag = -1;
            // Each string arrives through read_string and passes through its setter, so every
            // decoded string is marked present; tags other than 1 to 3 are skipped.
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        client_ip = deserialize.read_string();
                        break;}
                case 2: {
                        client_version = deserialize.read_string();
                        break;}
                case 3: {
                        lang = deserialize.read_string();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            // Only present strings are written, always in tag order 1, 2, 3.
            if (has_field.has_field (0)) {
                serialize.write_string(client_ip, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_string(client_version, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_string(lang, 3);
            }
            return serialize.close();
        }

        override public string ToString() {
            string ret = "{";
            // Each present string is printed through its ToString; for example, setting only lang
            // to en gives {lang:en;}.
            if (has_field.has_field (0)) {
                ret += "client_ip:" + client_ip.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "client_version:" + client_version.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "lang:" + lang.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Holds a troop type and how many of it. count is stored as sent, with no check for zero or
    /// negative values.
    /// </summary>
    public class Troop : Sproto.SprotoTypeBase {
        private const int max_field_count = 3 ;
        private long _troop_type;
        private long _count;
        public Troop() : base(max_field_count) {}
        public Troop(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long troop_type {
            get {
                return _troop_type;
            }
            set {
                has_field.set_field(0, true);
                _troop_type = value;
            }
        }

        public bool HasTroop_type {
            get {
                return has_field.has_field(0);
            }
        }

        public long count {
            get {
                return _count;
            }
            set {
                has_field.set_field(1, true);
                _count = value;
            }
        }

        public bool HasCount {
            get {
                return has_field.has_field(1);
            }
        }

        protected override void decode() {
            int tag = -1;
            // Tag 1 goes to troop_type and tag 2 to count through their setters; any other tag is
            // skipped, and a repeated tag keeps its last value.
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        troop_type = deserialize.read_integer();
                        break;}
                case 2: {
                        count = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            // Example: troop_type 4 with count 20 encodes as tags 1 and 2, and the decoded copy
            // reports both HasTroop_type and HasCount true.
            if (has_field.has_field (0)) {
                serialize.write_integer(troop_type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(count, 2);
            }
            return serialize.close();
        }

        override public string ToString() {
            string ret = "{";
            // Prints in bit order, so the example above gives {troop_type:4;count:20;}.
            if (has_field.has_field (0)) {
                ret += "troop_type:" + troop_type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "count:" + count.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    protected override void decode() {
        int tag = -1;
        // The outer type knows no tags, so every field in its input is skipped and nothing is
        // stored.
        while (-1 != (tag = deserialize.read_tag())) {

            switch(tag) {
            default: {
                    deserialize.read_unknow_data();
                    break;
                }
            }
        }
    }

    public override int encode (Sproto.SprotoStream stream) {
        // Writes an empty message. The nested types are encoded through their own instances, never
        // through this one.
        serialize.open(stream);
        return serialize.close();
    }

    override public string ToString() {
        // Always returns {}, since the outer type has no fields to list.
        string ret = "{";
        ret += "}";
         return ret;
    }
}
}
