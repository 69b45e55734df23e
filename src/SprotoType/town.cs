/*
 * Sproto message types for town data: themes, troop levels and techs, training output, welfare
 * state and worker dorms, each a SprotoTypeBase subclass with optional fields. A setter stores its
 * value and marks that field's presence bit in the base's has_field bitmap, and encode writes only
 * marked fields, in ascending tag order. The decode methods read tags until read_tag returns -1
 * and assign through the same setters, so decoded fields come out marked. Presence bits count from
 * 0 while wire tags here start at 1, so bit n pairs with tag n+1 except in Welfare, where bits 8
 * to 10 map to tags 10 to 12. TroopTech and Welfare hold maps whose keys are rebuilt on decode
 * from a field of each element by a static key function.
 */
namespace SprotoType {
using Sproto;
using System.Collections.Generic;
public partial class town : Sproto.SprotoTypeBase {
    public partial class TownProfileExt : Sproto.SprotoTypeBase {
        /// <summary>
        /// Three is one more than the highest tag this type writes, 2, the same rule every type
        /// here follows.
        /// </summary>
        private const int max_field_count = 3 ;

        /// <summary>
        /// Serialization must be bracketed by open and close, and the int returned by close becomes
        /// encode's result. An unmarked map is skipped entirely, while a marked but empty map is
        /// still handed to write_obj.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                // write_obj with two type arguments takes a long-keyed dictionary and writes it
                // under the given tag.
                serialize.write_obj<long,town.BuildingTech>(building_techs, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_obj<long,town.TroopTech>(troop_techs, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Entries print as key,value; with no field name, so the two maps are not told apart in
        /// the output, and an instance with neither bit set prints {}. Each value contributes its
        /// own ToString text.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                foreach(KeyValuePair<long,town.BuildingTech> element in building_techs) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (1)) {
                foreach(KeyValuePair<long,town.TroopTech> element in troop_techs) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Four optional integers on wire tags 1 to 4, tracked by presence bits 0 to 3, each bit one
    /// below its tag.
    /// </summary>
    public class TownTheme : Sproto.SprotoTypeBase {
        /// <summary>
        /// Five, not four, because the count follows the highest tag, 4, plus one.
        /// </summary>
        private const int max_field_count = 5 ;
        private long _castle_skin;
        private long _castle_bg;
        private long _castle_skin_on;
        private long _castle_bg_on;
        public TownTheme() : base(max_field_count) {}
        /// <summary>
        /// C# runs the base constructor with the buffer before this body, so decode only starts
        /// once the base has received the bytes.
        /// </summary>
        public TownTheme(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long castle_skin {
            get {
                return _castle_skin;
            }
            // Any assignment marks bit 0, a value of 0 included; an explicit zero is therefore
            // encoded, while a field never assigned is left out and reads back as 0.
            set {
                has_field.set_field(0, true);
                _castle_skin = value;
            }
        }

        /// <summary>
        /// Use this to tell an absent field from one set to 0, since the getter returns 0 for both.
        /// </summary>
        public bool HasCastle_skin {
            get {
                return has_field.has_field(0);
            }
        }

        public long castle_bg {
            get {
                return _castle_bg;
            }
            set {
                has_field.set_field(1, true);
                _castle_bg = value;
            }
        }

        public bool HasCastle_bg {
            get {
                return has_field.has_field(1);
            }
        }

        public long castle_skin_on {
            get {
                return _castle_skin_on;
            }
            set {
                has_field.set_field(2, true);
                _castle_skin_on = value;
            }
        }

        public bool HasCastle_skin_on {
            get {
                return has_field.has_field(2);
            }
        }

        public long castle_bg_on {
            get {
                return _castle_bg_on;
            }
            set {
                has_field.set_field(3, true);
                _castle_bg_on = value;
            }
        }

        public bool HasCastle_bg_on {
            get {
                return has_field.has_field(3);
            }
        }

        /// <summary>
        /// Reads tag/value pairs until read_tag returns -1, storing tag n through the setter for
        /// bit n-1 so decoded fields are marked present. Tags without a case go to read_unknow_data
        /// instead of any field. If a tag repeats, the later value overwrites the earlier one; tags
        /// absent from the buffer keep their bits cleared.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        castle_skin = deserialize.read_integer();
                        break;}
                case 2: {
                        castle_bg = deserialize.read_integer();
                        break;}
                case 3: {
                        castle_skin_on = deserialize.read_integer();
                        break;}
                case 4: {
                        castle_bg_on = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes marked fields in ascending tag order between open and close and returns what
        /// close returns. Example: with only castle_bg = 9 assigned, bit 1 alone is set, so just
        /// tag 2 with value 9 is written.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(castle_skin, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(castle_bg, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(castle_skin_on, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(castle_bg_on, 4);
            }
            return serialize.close();
        }

        /// <summary>
        /// Unset fields are omitted; with castle_skin = 3 and castle_bg_on = 1 assigned the result
        /// is {castle_skin:3;castle_bg_on:1;}.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "castle_skin:" + castle_skin.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "castle_bg:" + castle_bg.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "castle_skin_on:" + castle_skin_on.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "castle_bg_on:" + castle_bg_on.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// A list of common.Troop on tag 1 and an integer timestamp on tag 2, tracked by bits 0 and 1.
    /// </summary>
    public class TrainingProduce : Sproto.SprotoTypeBase {
        private const int max_field_count = 3 ;
        private List<common.Troop> _troops;
        private long _timestamp;
        public TrainingProduce() : base(max_field_count) {}
        public TrainingProduce(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        /// <summary>
        /// The setter keeps the caller's list reference, so later Add or Remove calls on that list
        /// change what encode writes, with no further assignment needed.
        /// </summary>
        public List<common.Troop> troops {
            get {
                return _troops;
            }
            set {
                has_field.set_field(0, true);
                _troops = value;
            }
        }

        public bool HasTroops {
            get {
                return has_field.has_field(0);
            }
        }

        public long timestamp {
            get {
                return _timestamp;
            }
            set {
                has_field.set_field(1, true);
                _timestamp = value;
            }
        }

        public bool HasTimestamp {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Tag 1 fills troops at bit 0 and tag 2 fills timestamp at bit 1; other tags go to
        /// read_unknow_data.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        // The whole list is replaced by what read_obj_list returns; nothing is
                        // appended to an earlier value.
                        troops = deserialize.read_obj_list<common.Troop>();
                        break;}
                case 2: {
                        timestamp = deserialize.read_integer();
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
            if (has_field.has_field (0)) {
                // The list goes out as one object-list field on tag 1.
                serialize.write_obj<common.Troop>(troops, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(timestamp, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Troops print as their own ToString text followed by ; with no troops label; the
        /// timestamp follows with its name when bit 1 is set.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                foreach(common.Troop element in troops) {
                    ret += element.ToString () + ";";
                }
            }
            if (has_field.has_field (1)) {
                ret += "timestamp:" + timestamp.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Two optional integers, troop_type on tag 1 and level on tag 2, at bits 0 and 1.
    /// </summary>
    public class TroopLevel : Sproto.SprotoTypeBase {
        private const int max_field_count = 3 ;
        private long _troop_type;
        private long _level;
        public TroopLevel() : base(max_field_count) {}
        public TroopLevel(byte[] buffer) : base(max_field_count, buffer) {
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

        public long level {
            get {
                return _level;
            }
            set {
                has_field.set_field(1, true);
                _level = value;
            }
        }

        public bool HasLevel {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Same decode pattern as the other types: tag 1 goes to bit 0, tag 2 to bit 1, anything
        /// else to read_unknow_data.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        troop_type = deserialize.read_integer();
                        break;}
                case 2: {
                        level = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only marked fields are written, troop_type before level.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(troop_type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(level, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Example: troop_type = 3 and level = 7 assigned gives {troop_type:3;level:7;}; nothing
        /// assigned gives {}.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "troop_type:" + troop_type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "level:" + level.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Tech state for one troop type: troop_type, use_tech and a techs map of TroopTechItem, on
    /// tags 1 to 3 at bits 0 to 2.
    /// </summary>
    public class TroopTech : Sproto.SprotoTypeBase {
        private const int max_field_count = 4 ;
        private long _troop_type;
        private long _use_tech;
        /// <summary>
        /// Keyed by long; on decode the key comes from each item's ttype.
        /// </summary>
        private Dictionary<long, town.TroopTechItem> _techs;
        public TroopTech() : base(max_field_count) {}
        public TroopTech(byte[] buffer) : base(max_field_count, buffer) {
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

        public long use_tech {
            get {
                return _use_tech;
            }
            set {
                has_field.set_field(1, true);
                _use_tech = value;
            }
        }

        public bool HasUse_tech {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Keep each key equal to its item's ttype: decode hands aggGetType, which returns ttype,
        /// to read_map as its key function, so a map stored under other keys is not what comes
        /// back. Example: an item with ttype 5 filed under key 8 is rebuilt under key 5 by that key
        /// function.
        /// </summary>
        public Dictionary<long, town.TroopTechItem> techs {
            get {
                return _techs;
            }
            set {
                has_field.set_field(2, true);
                _techs = value;
            }
        }

        public bool HasTechs {
            get {
                return has_field.has_field(2);
            }
        }

        /// <summary>
        /// Static key function shared by all TroopTech decodes; it maps an item to its ttype, so an
        /// item with ttype 5 yields key 5. Renaming or retyping ttype must keep this lambda in
        /// step.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, TroopTechItem> aggGetType = v =>v.ttype;

        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        troop_type = deserialize.read_integer();
                        break;}
                case 2: {
                        use_tech = deserialize.read_integer();
                        break;}
                case 3: {
                        // Tag 3 decodes a whole map in one call, replacing any earlier techs
                        // value.
                        techs = deserialize.read_map<long,town.TroopTechItem>(TroopTech.aggGetType);
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tags 1 and 2 are integers and tag 3 is the map; only marked ones are written, in tag
        /// order.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(troop_type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(use_tech, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_obj<long,town.TroopTechItem>(techs, 3);
            }
            return serialize.close();
        }

        /// <summary>
        /// Map entries print as key,value; where value is the item's own string. Example: key 5
        /// holding ttype 5, level 2 adds 5,{ttype:5;level:2;}; after any troop_type and use_tech
        /// parts.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "troop_type:" + troop_type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "use_tech:" + use_tech.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                foreach(KeyValuePair<long,town.TroopTechItem> element in techs) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Value type of TroopTech.techs; its ttype serves as the map key when that map is decoded.
    /// </summary>
    public class TroopTechItem : Sproto.SprotoTypeBase {
        private const int max_field_count = 3 ;
        private long _ttype;
        private long _level;
        public TroopTechItem() : base(max_field_count) {}
        public TroopTechItem(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        /// <summary>
        /// Changing ttype on an item already held in a dictionary does not move it to a new key;
        /// the dictionary keeps the old key until a decode rebuilds the map.
        /// </summary>
        public long ttype {
            get {
                return _ttype;
            }
            set {
                has_field.set_field(0, true);
                _ttype = value;
            }
        }

        public bool HasTtype {
            get {
                return has_field.has_field(0);
            }
        }

        public long level {
            get {
                return _level;
            }
            set {
                has_field.set_field(1, true);
                _level = value;
            }
        }

        public bool HasLevel {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Tag 1 fills ttype at bit 0 and tag 2 fills level at bit 1.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        ttype = deserialize.read_integer();
                        break;}
                case 2: {
                        level = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes ttype then level, skipping any whose bit is clear.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(ttype, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(level, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Example: ttype = 5 and level = 2 give {ttype:5;level:2;}.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "ttype:" + ttype.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "level:" + level.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Welfare state with one string, four string lists, five integers and an Activity map keyed by
    /// id; wire tags run 1 to 8 and 10 to 12, with 9 unused.
    /// </summary>
    public class Welfare : Sproto.SprotoTypeBase {
        /// <summary>
        /// Thirteen is the highest tag, 12, plus one; with tag 9 unused only eleven fields exist,
        /// on bits 0 to 10.
        /// </summary>
        private const int max_field_count = 13 ;
        private string _welfare_1_payed;
        private List<string> _welfare_2_payed;
        private long _welfare_3_exp;
        private long _welfare_4_exp;
        private List<string> _welfare_5_ids;
        private List<string> _welfare_5_payed;
        private long _welfare_5_refresh_time;
        private List<string> _welfare_5_next_ids;
        private long _time_recharge_level;
        private long _forever_recharge_level;
        private Dictionary<long, Welfare.Activity> _activities;

        /// <summary>
        /// Value type of the activities map, with id on tag 1 and type on tag 2; id becomes the map
        /// key on decode.
        /// </summary>
        public class Activity : Sproto.SprotoTypeBase {
            private const int max_field_count = 3 ;
            private long _id;
            private long _type;
            public Activity() : base(max_field_count) {}
            public Activity(byte[] buffer) : base(max_field_count, buffer) {
                decode();
            }

            public long id {
                get {
                    return _id;
                }
                set {
                    has_field.set_field(0, true);
                    _id = value;
                }
            }

            public bool HasId {
                get {
                    return has_field.has_field(0);
                }
            }

            public long type {
                get {
                    return _type;
                }
                set {
                    has_field.set_field(1, true);
                    _type = value;
                }
            }

            public bool HasType {
                get {
                    return has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 1 fills id at bit 0, tag 2 fills type at bit 1, and other tags go to
            /// read_unknow_data.
            /// </summary>
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {

                    switch(tag) {
                    case 1: {
                            id = deserialize.read_integer();
                            break;}
                    case 2: {
                            type = deserialize.read_integer();
                            break;}
                    default: {
                            deserialize.read_unknow_data();
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes id then type, each only when its bit is set.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                serialize.open(stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer(id, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer(type, 2);
                }
                return serialize.close();
            }

            /// <summary>
            /// Example: id = 4 and type = 1 give {id:4;type:1;}.
            /// </summary>
            override public string ToString() {
                string ret = "{";
                if (has_field.has_field (0)) {
                    ret += "id:" + id.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    ret += "type:" + type.ToString () + ";";
                }
                ret += "}";
                 return ret;
            }
        }
        public Welfare() : base(max_field_count) {}
        /// <summary>
        /// Decodes at once; fields missing from the buffer keep their bits cleared.
        /// </summary>
        public Welfare(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public string welfare_1_payed {
            get {
                return _welfare_1_payed;
            }
            set {
                has_field.set_field(0, true);
                _welfare_1_payed = value;
            }
        }

        public bool HasWelfare_1_payed {
            get {
                return has_field.has_field(0);
            }
        }

        /// <summary>
        /// Assigning a list marks bit 1 and keeps the caller's reference, so later edits to that
        /// list reach encode.
        /// </summary>
        public List<string> welfare_2_payed {
            get {
                return _welfare_2_payed;
            }
            set {
                has_field.set_field(1, true);
                _welfare_2_payed = value;
            }
        }

        public bool HasWelfare_2_payed {
            get {
                return has_field.has_field(1);
            }
        }

        public long welfare_3_exp {
            get {
                return _welfare_3_exp;
            }
            set {
                has_field.set_field(2, true);
                _welfare_3_exp = value;
            }
        }

        public bool HasWelfare_3_exp {
            get {
                return has_field.has_field(2);
            }
        }

        public long welfare_4_exp {
            get {
                return _welfare_4_exp;
            }
            set {
                has_field.set_field(3, true);
                _welfare_4_exp = value;
            }
        }

        public bool HasWelfare_4_exp {
            get {
                return has_field.has_field(3);
            }
        }

        public List<string> welfare_5_ids {
            get {
                return _welfare_5_ids;
            }
            set {
                has_field.set_field(4, true);
                _welfare_5_ids = value;
            }
        }

        public bool HasWelfare_5_ids {
            get {
                return has_field.has_field(4);
            }
        }

        public List<string> welfare_5_payed {
            get {
                return _welfare_5_payed;
            }
            set {
                has_field.set_field(5, true);
                _welfare_5_payed = value;
            }
        }

        public bool HasWelfare_5_payed {
            get {
                return has_field.has_field(5);
            }
        }

        public long welfare_5_refresh_time {
            get {
                return _welfare_5_refresh_time;
            }
            set {
                has_field.set_field(6, true);
                _welfare_5_refresh_time = value;
            }
        }

        public bool HasWelfare_5_refresh_time {
            get {
                return has_field.has_field(6);
            }
        }

        public List<string> welfare_5_next_ids {
            get {
                return _welfare_5_next_ids;
            }
            set {
                has_field.set_field(7, true);
                _welfare_5_next_ids = value;
            }
        }

        public bool HasWelfare_5_next_ids {
            get {
                return has_field.has_field(7);
            }
        }

        /// <summary>
        /// Bit 8 pairs with wire tag 10, not 9; from here on the gap between bit and tag is two, so
        /// decode and encode must keep the same mapping.
        /// </summary>
        public long time_recharge_level {
            get {
                return _time_recharge_level;
            }
            set {
                has_field.set_field(8, true);
                _time_recharge_level = value;
            }
        }

        public bool HasTime_recharge_level {
            get {
                return has_field.has_field(8);
            }
        }

        public long forever_recharge_level {
            get {
                return _forever_recharge_level;
            }
            set {
                has_field.set_field(9, true);
                _forever_recharge_level = value;
            }
        }

        public bool HasForever_recharge_level {
            get {
                return has_field.has_field(9);
            }
        }

        /// <summary>
        /// Keep each key equal to its Activity's id, which aggGetType supplies as the key when the
        /// map is decoded.
        /// </summary>
        public Dictionary<long, Welfare.Activity> activities {
            get {
                return _activities;
            }
            set {
                has_field.set_field(10, true);
                _activities = value;
            }
        }

        public bool HasActivities {
            get {
                return has_field.has_field(10);
            }
        }

        /// <summary>
        /// Static key function for the activities map; an Activity with id 4 yields key 4.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, Welfare.Activity> aggGetType = v =>v.id;

        /// <summary>
        /// Same loop as the other types, but tag 9 has no case, so a tag 9 field goes to
        /// read_unknow_data and sets no bit.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        welfare_1_payed = deserialize.read_string();
                        break;}
                case 2: {
                        // String-list tags 2, 5, 6 and 8 each take their whole list from
                        // read_string_list, replacing any earlier value.
                        welfare_2_payed = deserialize.read_string_list();
                        break;}
                case 3: {
                        welfare_3_exp = deserialize.read_integer();
                        break;}
                case 4: {
                        welfare_4_exp = deserialize.read_integer();
                        break;}
                case 5: {
                        welfare_5_ids = deserialize.read_string_list();
                        break;}
                case 6: {
                        welfare_5_payed = deserialize.read_string_list();
                        break;}
                case 7: {
                        welfare_5_refresh_time = deserialize.read_integer();
                        break;}
                case 8: {
                        welfare_5_next_ids = deserialize.read_string_list();
                        break;}
                // Tags 10, 11 and 12 fill bits 8, 9 and 10.
                case 10: {
                        time_recharge_level = deserialize.read_integer();
                        break;}
                case 11: {
                        forever_recharge_level = deserialize.read_integer();
                        break;}
                case 12: {
                        activities = deserialize.read_map<long,Welfare.Activity>(Welfare.aggGetType);
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// write_string serves both the single string on tag 1 and the string lists on tags 2, 5, 6
        /// and 8; fields go out in ascending tag order.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_string(welfare_1_payed, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_string(welfare_2_payed, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(welfare_3_exp, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(welfare_4_exp, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_string(welfare_5_ids, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_string(welfare_5_payed, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_integer(welfare_5_refresh_time, 7);
            }
            if (has_field.has_field (7)) {
                serialize.write_string(welfare_5_next_ids, 8);
            }
            // Bits 8 to 10 are written as tags 10 to 12, matching the decode cases.
            if (has_field.has_field (8)) {
                serialize.write_integer(time_recharge_level, 10);
            }
            if (has_field.has_field (9)) {
                serialize.write_integer(forever_recharge_level, 11);
            }
            if (has_field.has_field (10)) {
                serialize.write_obj<long,town.Welfare.Activity>(activities, 12);
            }
            return serialize.close();
        }

        /// <summary>
        /// Scalars print as name:value;, list elements print bare followed by ;, and map entries
        /// print as key,value;. Example: welfare_2_payed = [a, b] with welfare_3_exp = 7 gives
        /// {a;b;welfare_3_exp:7;}.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "welfare_1_payed:" + welfare_1_payed.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                foreach(string element in welfare_2_payed) {
                    ret += element.ToString () + ";";
                }
            }
            if (has_field.has_field (2)) {
                ret += "welfare_3_exp:" + welfare_3_exp.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "welfare_4_exp:" + welfare_4_exp.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                foreach(string element in welfare_5_ids) {
                    ret += element.ToString () + ";";
                }
            }
            if (has_field.has_field (5)) {
                foreach(string element in welfare_5_payed) {
                    ret += element.ToString () + ";";
                }
            }
            if (has_field.has_field (6)) {
                ret += "welfare_5_refresh_time:" + welfare_5_refresh_time.ToString () + ";";
            }
            if (has_field.has_field (7)) {
                foreach(string element in welfare_5_next_ids) {
                    ret += element.ToString () + ";";
                }
            }
            if (has_field.has_field (8)) {
                ret += "time_recharge_level:" + time_recharge_level.ToString () + ";";
            }
            if (has_field.has_field (9)) {
                ret += "forever_recharge_level:" + forever_recharge_level.ToString () + ";";
            }
            if (has_field.has_field (10)) {
                // Each entry adds the key and the Activity's own string, so key 4 holding id 4,
                // type 1 adds 4,{id:4;type:1;};.
                foreach(KeyValuePair<long,Welfare.Activity> element in activities) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Five optional integers, bid, working_bid, timestamp, sub_type and sub_id, on tags 1 to 5 at
    /// bits 0 to 4.
    /// </summary>
    public class WorkerDorm : Sproto.SprotoTypeBase {
        /// <summary>
        /// Six is the highest tag, 5, plus one.
        /// </summary>
        private const int max_field_count = 6 ;
        private long _bid;
        private long _working_bid;
        private long _timestamp;
        private long _sub_type;
        private long _sub_id;
        public WorkerDorm() : base(max_field_count) {}
        public WorkerDorm(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long bid {
            get {
                return _bid;
            }
            set {
                has_field.set_field(0, true);
                _bid = value;
            }
        }

        public bool HasBid {
            get {
                return has_field.has_field(0);
            }
        }

        public long working_bid {
            get {
                return _working_bid;
            }
            set {
                has_field.set_field(1, true);
                _working_bid = value;
            }
        }

        public bool HasWorking_bid {
            get {
                return has_field.has_field(1);
            }
        }

        public long timestamp {
            get {
                return _timestamp;
            }
            set {
                has_field.set_field(2, true);
                _timestamp = value;
            }
        }

        public bool HasTimestamp {
            get {
                return has_field.has_field(2);
            }
        }

        public long sub_type {
            get {
                return _sub_type;
            }
            set {
                has_field.set_field(3, true);
                _sub_type = value;
            }
        }

        public bool HasSub_type {
            get {
                return has_field.has_field(3);
            }
        }

        public long sub_id {
            get {
                return _sub_id;
            }
            set {
                has_field.set_field(4, true);
                _sub_id = value;
            }
        }

        public bool HasSub_id {
            get {
                return has_field.has_field(4);
            }
        }

        /// <summary>
        /// Tag n goes through the setter for bit n-1; unknown tags go to read_unknow_data.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        bid = deserialize.read_integer();
                        break;}
                case 2: {
                        working_bid = deserialize.read_integer();
                        break;}
                case 3: {
                        timestamp = deserialize.read_integer();
                        break;}
                case 4: {
                        sub_type = deserialize.read_integer();
                        break;}
                case 5: {
                        sub_id = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Example: with only working_bid = 2 and sub_id = 3 assigned, tags 2 and 5 are written in
        /// that order and the rest are skipped.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(bid, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(working_bid, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(timestamp, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(sub_type, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(sub_id, 5);
            }
            return serialize.close();
        }

        /// <summary>
        /// Example: bid = 12 and sub_id = 3 give {bid:12;sub_id:3;}.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "bid:" + bid.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "working_bid:" + working_bid.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "timestamp:" + timestamp.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "sub_type:" + sub_type.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "sub_id:" + sub_id.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

}
}
