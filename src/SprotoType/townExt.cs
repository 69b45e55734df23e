/*
 * Defines the town state records exchanged in the Sproto format, from single buildings and items
 * up to the aggregate Town record. Every record follows one scheme: setters set a presence bit in
 * the base's has_field, and the byte-array constructor decodes at once until read_tag returns -1.
 * encode writes only the present fields, with wire tag equal to presence index plus one. Keyed
 * collections are rebuilt by read_map, which takes each key from the decoded value through a
 * static function such as one reading a building's bid. Nested records are decoded whole, so a
 * Town decode drives the decode of everything inside it.
 */
namespace SprotoType {
using Sproto;
using System.Collections.Generic;
public partial class town : Sproto.SprotoTypeBase {
    /// <summary>
    /// The outer town type has no fields of its own. It groups the nested records and encodes as an
    /// empty record.
    /// </summary>
    private const int max_field_count = 0 ;
    public town() : base(max_field_count) {}
    /// <summary>
    /// decode runs inside the constructor, so any failure in it comes out of this constructor.
    /// </summary>
    public town(byte[] buffer) : base(max_field_count, buffer) {
        decode();
    }

    /// <summary>
    /// Describes one building: bid, x, y, level and an optional TrainingProduce sub-record.
    /// LayoutProfile and Town both keep these in dictionaries keyed by bid.
    /// </summary>
    public class BuildingProfile : Sproto.SprotoTypeBase {
        /// <summary>
        /// The five properties use presence indices 0 to 4. Wire tags are those plus one, so
        /// training travels under tag 5.
        /// </summary>
        private const int max_field_count = 6 ;
        private long _bid;
        private long _x;
        private long _y;
        private long _level;
        /// <summary>
        /// Nested record. When present, it is encoded and decoded as a whole TrainingProduce
        /// sub-object.
        /// </summary>
        private town.TrainingProduce _training;
        public BuildingProfile() : base(max_field_count) {}
        public BuildingProfile(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long bid {
            get {
                return _bid;
            }
            set {
                // Setting bid, even to 0, marks it present. bid is also the key read_map extracts
                // for this record, so changing it does not move an entry already stored under
                // another key.
                has_field.set_field(0, true);
                _bid = value;
            }
        }

        public bool HasBid {
            get {
                return has_field.has_field(0);
            }
        }

        public long x {
            get {
                return _x;
            }
            set {
                // x and y are separate fields. Setting one does not mark the other present, so a
                // record can carry only one coordinate.
                has_field.set_field(1, true);
                _x = value;
            }
        }

        public bool HasX {
            get {
                return has_field.has_field(1);
            }
        }

        public long y {
            get {
                return _y;
            }
            set {
                has_field.set_field(2, true);
                _y = value;
            }
        }

        public bool HasY {
            get {
                return has_field.has_field(2);
            }
        }

        public long level {
            get {
                return _level;
            }
            set {
                has_field.set_field(3, true);
                _level = value;
            }
        }

        public bool HasLevel {
            get {
                return has_field.has_field(3);
            }
        }

        /// <summary>
        /// Holds a reference to the sub-record. Changes made to it after assignment are seen by the
        /// next encode.
        /// </summary>
        public town.TrainingProduce training {
            get {
                return _training;
            }
            set {
                has_field.set_field(4, true);
                _training = value;
            }
        }

        public bool HasTraining {
            get {
                return has_field.has_field(4);
            }
        }

        /// <summary>
        /// Tags 1 to 4 are integers and tag 5 is a nested TrainingProduce read by read_obj.
        /// Unrecognized tags are skipped by read_unknow_data. A repeated tag keeps the last value.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        bid = deserialize.read_integer();
                        break;}
                case 2: {
                        x = deserialize.read_integer();
                        break;}
                case 3: {
                        y = deserialize.read_integer();
                        break;}
                case 4: {
                        level = deserialize.read_integer();
                        break;}
                case 5: {
                        training = deserialize.read_obj<town.TrainingProduce>();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the present fields in ascending tag order. training goes through write_obj as a
        /// sub-object under tag 5.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(bid, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(x, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(y, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(level, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_obj(training, 5);
            }
            return serialize.close();
        }

        /// <summary>
        /// A building with bid 12 and level 3 but no coordinates prints "{bid:12;level:3;}".
        /// training, when present, is embedded as its own ToString text and must be non-null.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "bid:" + bid.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "x:" + x.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "y:" + y.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "level:" + level.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "training:" + training.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Pairs a building id with a tech type and a level. TownProfileExt keys these by bid.
    /// </summary>
    public class BuildingTech : Sproto.SprotoTypeBase {
        /// <summary>
        /// The three properties use indices 0 to 2, which become wire tags 1 to 3.
        /// </summary>
        private const int max_field_count = 4 ;
        private long _bid;
        private long _ttype;
        private long _level;
        public BuildingTech() : base(max_field_count) {}
        public BuildingTech(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long bid {
            get {
                return _bid;
            }
            set {
                // bid is the key TownProfileExt.aggGetBid extracts. A tech decoded without a bid
                // gets key 0, because the getter returns the field's default.
                has_field.set_field(0, true);
                _bid = value;
            }
        }

        public bool HasBid {
            get {
                return has_field.has_field(0);
            }
        }

        public long ttype {
            get {
                return _ttype;
            }
            set {
                // ttype is written under tag 2, between bid and level.
                has_field.set_field(1, true);
                _ttype = value;
            }
        }

        public bool HasTtype {
            get {
                return has_field.has_field(1);
            }
        }

        public long level {
            get {
                return _level;
            }
            set {
                has_field.set_field(2, true);
                _level = value;
            }
        }

        public bool HasLevel {
            get {
                return has_field.has_field(2);
            }
        }

        /// <summary>
        /// All three fields are integers. A record carrying only tag 3 decodes with HasBid and
        /// HasTtype false and level set.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        bid = deserialize.read_integer();
                        break;}
                case 2: {
                        ttype = deserialize.read_integer();
                        break;}
                case 3: {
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
        /// Omits any field that was never assigned. An empty BuildingTech encodes with no fields at
        /// all.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(bid, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(ttype, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(level, 3);
            }
            return serialize.close();
        }

        /// <summary>
        /// bid 4, ttype 2 and level 7 print "{bid:4;ttype:2;level:7;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "bid:" + bid.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "ttype:" + ttype.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "level:" + level.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// An amount attached to a building id. Both are plain integers.
    /// </summary>
    public class CollectUnit : Sproto.SprotoTypeBase {
        /// <summary>
        /// bid and amount use indices 0 and 1, which become wire tags 1 and 2.
        /// </summary>
        private const int max_field_count = 3 ;
        private long _bid;
        private long _amount;
        public CollectUnit() : base(max_field_count) {}
        public CollectUnit(byte[] buffer) : base(max_field_count, buffer) {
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

        public long amount {
            get {
                return _amount;
            }
            set {
                // An amount of 0 assigned explicitly is still written, because presence, not
                // value, decides what encode emits.
                has_field.set_field(1, true);
                _amount = value;
            }
        }

        public bool HasAmount {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Tag 1 fills bid and tag 2 fills amount. Anything else is skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        bid = deserialize.read_integer();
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

        /// <summary>
        /// A unit with only amount set writes a single field under tag 2.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(bid, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(amount, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Prints only the present fields; amount 0 alone gives "{amount:0;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "bid:" + bid.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "amount:" + amount.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Wraps a TownFactor with a session number. Town carries one of these under tag 5.
    /// </summary>
    public class Factors : Sproto.SprotoTypeBase {
        /// <summary>
        /// session and factor use indices 0 and 1, and tags 1 and 2.
        /// </summary>
        private const int max_field_count = 3 ;
        private long _session;
        /// <summary>
        /// Nested TownFactor, decoded and encoded as a whole sub-object with its own presence bits.
        /// </summary>
        private town.TownFactor _factor;
        public Factors() : base(max_field_count) {}
        public Factors(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long session {
            get {
                return _session;
            }
            set {
                has_field.set_field(0, true);
                // session is a plain integer. Nothing here compares it with other values.
                _session = value;
            }
        }

        public bool HasSession {
            get {
                return has_field.has_field(0);
            }
        }

        public town.TownFactor factor {
            get {
                return _factor;
            }
            set {
                has_field.set_field(1, true);
                _factor = value;
            }
        }

        public bool HasFactor {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Tag 2 decodes a full TownFactor through read_obj, including that record's own presence
        /// bits, and replaces any previous factor reference.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        session = deserialize.read_integer();
                        break;}
                case 2: {
                        factor = deserialize.read_obj<town.TownFactor>();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// session goes under tag 1, and factor as a sub-object under tag 2.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(session, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_obj(factor, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Nests the factor's text inside. For example, session 9 with a factor holding
        /// res_addition 5 gives "{session:9;factor:{res_addition:5;};}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "session:" + session.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "factor:" + factor.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// An id and count pair. Town keys purchase_payed by id through aggGetId.
    /// </summary>
    public class Item : Sproto.SprotoTypeBase {
        /// <summary>
        /// id and count use indices 0 and 1, and tags 1 and 2.
        /// </summary>
        private const int max_field_count = 3 ;
        private long _id;
        private long _count;
        public Item() : base(max_field_count) {}
        public Item(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long id {
            get {
                return _id;
            }
            set {
                has_field.set_field(0, true);
                // id is the key read_map extracts for purchase_payed, so two items decoded with
                // the same id share one key.
                _id = value;
            }
        }

        public bool HasId {
            get {
                return has_field.has_field(0);
            }
        }

        public long count {
            get {
                return _count;
            }
            set {
                // count is a long, and no range check applies, so negative values pass through
                // encode and decode unchanged.
                has_field.set_field(1, true);
                _count = value;
            }
        }

        public bool HasCount {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Tag 1 fills id and tag 2 fills count. Unknown tags are skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        id = deserialize.read_integer();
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

        /// <summary>
        /// Writes id then count, each only if present.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(id, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(count, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// id 101 with count 2 prints "{id:101;count:2;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "id:" + id.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "count:" + count.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Names one stored layout through current and holds every LayoutProfile keyed by its id.
    /// </summary>
    public class LayoutExt : Sproto.SprotoTypeBase {
        /// <summary>
        /// current and profiles use indices 0 and 1, and tags 1 and 2.
        /// </summary>
        private const int max_field_count = 3 ;
        private long _current;
        /// <summary>
        /// Keys are profile ids. decode rebuilds them from each value, so keep every key equal to
        /// its value's id or the keys will differ after a round trip.
        /// </summary>
        private Dictionary<long, town.LayoutProfile> _profiles;
        public LayoutExt() : base(max_field_count) {}
        public LayoutExt(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long current {
            get {
                return _current;
            }
            set {
                // current is a plain integer. Nothing here checks that it names a key in profiles.
                has_field.set_field(0, true);
                _current = value;
            }
        }

        public bool HasCurrent {
            get {
                return has_field.has_field(0);
            }
        }

        public Dictionary<long, town.LayoutProfile> profiles {
            get {
                return _profiles;
            }
            set {
                // The dictionary is stored by reference. Entries added later are included in the
                // next encode.
                has_field.set_field(1, true);
                _profiles = value;
            }
        }

        public bool HasProfiles {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Key function passed to read_map. It takes the id from each decoded LayoutProfile, so a
        /// profile with id 2 is stored under key 2.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.LayoutProfile> aggGetId = v =>v.id;

        /// <summary>
        /// Tag 1 reads an integer and tag 2 a keyed map of LayoutProfile records. Unknown tags are
        /// skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        current = deserialize.read_integer();
                        break;}
                case 2: {
                        // The decoded dictionary replaces any previous profiles reference rather
                        // than merging with it.
                        profiles = deserialize.read_map<long,town.LayoutProfile>(LayoutExt.aggGetId);
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// profiles goes through the dictionary overload of write_obj under tag 2. On decode the
        /// keys come back through aggGetId.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(current, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_obj<long,town.LayoutProfile>(profiles, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Each profile prints as key, comma, profile text and ";" with no label. current 1 with
        /// one profile of id 1 gives "{current:1;1,{id:1;};}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "current:" + current.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                foreach(KeyValuePair<long,town.LayoutProfile> element in profiles) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// One saved layout: an id and the buildings it places, keyed by bid.
    /// </summary>
    public class LayoutProfile : Sproto.SprotoTypeBase {
        /// <summary>
        /// id and layout use indices 0 and 1, and tags 1 and 2.
        /// </summary>
        private const int max_field_count = 3 ;
        private long _id;
        /// <summary>
        /// Buildings keyed by bid, the same shape as Town.layout.
        /// </summary>
        private Dictionary<long, town.BuildingProfile> _layout;
        public LayoutProfile() : base(max_field_count) {}
        public LayoutProfile(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long id {
            get {
                return _id;
            }
            set {
                has_field.set_field(0, true);
                // id is the key LayoutExt.aggGetId extracts when this profile is read inside a
                // LayoutExt.
                _id = value;
            }
        }

        public bool HasId {
            get {
                return has_field.has_field(0);
            }
        }

        public Dictionary<long, town.BuildingProfile> layout {
            get {
                return _layout;
            }
            set {
                has_field.set_field(1, true);
                _layout = value;
            }
        }

        public bool HasLayout {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Takes each BuildingProfile's bid as its dictionary key during read_map. A building
        /// decoded without a bid gets key 0, since the getter returns the default.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.BuildingProfile> aggGetBid = v =>v.bid;

        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        id = deserialize.read_integer();
                        break;}
                case 2: {
                        // Each building inside the map is decoded as a full BuildingProfile,
                        // including its nested training record.
                        layout = deserialize.read_map<long,town.BuildingProfile>(LayoutProfile.aggGetBid);
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes id under tag 1, then the building dictionary under tag 2.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(id, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_obj<long,town.BuildingProfile>(layout, 2);
            }
            return serialize.close();
        }

        /// <summary>
        /// Each building prints as "bid,{...};". For example, id 1 with building 12 gives
        /// "{id:1;12,{bid:12;};}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "id:" + id.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                // A present layout must be non-null, and each value must be non-null, since
                // foreach and ToString run on them.
                foreach(KeyValuePair<long,town.BuildingProfile> element in layout) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// A card with a type, an expiry time and a reward time. Town keys month_cards by type.
    /// </summary>
    public class MonthCard : Sproto.SprotoTypeBase {
        /// <summary>
        /// Three properties use indices 0 to 2, and tags 1 to 3.
        /// </summary>
        private const int max_field_count = 4 ;
        private long _type;
        private long _expiry_time;
        private long _reward_time;
        public MonthCard() : base(max_field_count) {}
        public MonthCard(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long type {
            get {
                return _type;
            }
            set {
                // type is also the key Town.aggGetType extracts, so two cards of the same type
                // share one key.
                has_field.set_field(0, true);
                _type = value;
            }
        }

        public bool HasType {
            get {
                return has_field.has_field(0);
            }
        }

        public long expiry_time {
            get {
                return _expiry_time;
            }
            set {
                // expiry_time and reward_time are carried as longs. Nothing here interprets or
                // compares them.
                has_field.set_field(1, true);
                _expiry_time = value;
            }
        }

        public bool HasExpiry_time {
            get {
                return has_field.has_field(1);
            }
        }

        public long reward_time {
            get {
                return _reward_time;
            }
            set {
                has_field.set_field(2, true);
                _reward_time = value;
            }
        }

        public bool HasReward_time {
            get {
                return has_field.has_field(2);
            }
        }

        /// <summary>
        /// All three tags read integers. Unknown tags are skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        type = deserialize.read_integer();
                        break;}
                case 2: {
                        expiry_time = deserialize.read_integer();
                        break;}
                case 3: {
                        reward_time = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes type, expiry_time and reward_time in that order, each only if present.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(expiry_time, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(reward_time, 3);
            }
            return serialize.close();
        }

        /// <summary>
        /// type 1 with expiry_time 500 prints "{type:1;expiry_time:500;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "type:" + type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "expiry_time:" + expiry_time.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "reward_time:" + reward_time.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Five integer fields prefixed pay_vp. Town carries this record under tag 7.
    /// </summary>
    public class Personal : Sproto.SprotoTypeBase {
        /// <summary>
        /// The five properties use indices 0 to 4, and tags 1 to 5.
        /// </summary>
        private const int max_field_count = 6 ;
        private long _pay_vp_status;
        private long _pay_vp_level_id;
        private long _pay_vp_level_start;
        private long _pay_vp_level_end;
        private long _pay_vp_level_vaild;
        public Personal() : base(max_field_count) {}
        public Personal(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long pay_vp_status {
            get {
                return _pay_vp_status;
            }
            set {
                // Each setter marks only its own field. Setting pay_vp_status does not mark the
                // level fields present.
                has_field.set_field(0, true);
                _pay_vp_status = value;
            }
        }

        public bool HasPay_vp_status {
            get {
                return has_field.has_field(0);
            }
        }

        public long pay_vp_level_id {
            get {
                return _pay_vp_level_id;
            }
            set {
                has_field.set_field(1, true);
                _pay_vp_level_id = value;
            }
        }

        public bool HasPay_vp_level_id {
            get {
                return has_field.has_field(1);
            }
        }

        public long pay_vp_level_start {
            get {
                return _pay_vp_level_start;
            }
            set {
                has_field.set_field(2, true);
                _pay_vp_level_start = value;
            }
        }

        public bool HasPay_vp_level_start {
            get {
                return has_field.has_field(2);
            }
        }

        public long pay_vp_level_end {
            get {
                return _pay_vp_level_end;
            }
            set {
                has_field.set_field(3, true);
                _pay_vp_level_end = value;
            }
        }

        public bool HasPay_vp_level_end {
            get {
                return has_field.has_field(3);
            }
        }

        public long pay_vp_level_vaild {
            get {
                return _pay_vp_level_vaild;
            }
            set {
                has_field.set_field(4, true);
                _pay_vp_level_vaild = value;
            }
        }

        public bool HasPay_vp_level_vaild {
            get {
                return has_field.has_field(4);
            }
        }

        /// <summary>
        /// Fields can arrive in any order, since each tag selects its own setter inside the loop.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        pay_vp_status = deserialize.read_integer();
                        break;}
                case 2: {
                        pay_vp_level_id = deserialize.read_integer();
                        break;}
                case 3: {
                        pay_vp_level_start = deserialize.read_integer();
                        break;}
                case 4: {
                        pay_vp_level_end = deserialize.read_integer();
                        break;}
                case 5: {
                        pay_vp_level_vaild = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the present fields from tag 1 to tag 5 in ascending order.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(pay_vp_status, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(pay_vp_level_id, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(pay_vp_level_start, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(pay_vp_level_end, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(pay_vp_level_vaild, 5);
            }
            return serialize.close();
        }

        /// <summary>
        /// pay_vp_level_id 3 alone prints "{pay_vp_level_id:3;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "pay_vp_status:" + pay_vp_status.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "pay_vp_level_id:" + pay_vp_level_id.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "pay_vp_level_start:" + pay_vp_level_start.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "pay_vp_level_end:" + pay_vp_level_end.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "pay_vp_level_vaild:" + pay_vp_level_vaild.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// The aggregate town record: profile, layout, layout_ext, profile_ext, factors, month_cards,
    /// personal, purchase_payed, welfare, training, troop_levels, worker_dorms and checksum.
    /// Decoding one Town drives the decode of every nested record and keyed map it holds.
    /// </summary>
    public class Town : Sproto.SprotoTypeBase {
        /// <summary>
        /// Thirteen properties use presence indices 0 to 12 and wire tags 1 to 13.
        /// </summary>
        private const int max_field_count = 14 ;
        private town.TownProfile _profile;
        /// <summary>
        /// Buildings keyed by bid, rebuilt on decode through aggGetBid.
        /// </summary>
        private Dictionary<long, town.BuildingProfile> _layout;
        private town.LayoutExt _layout_ext;
        private town.TownProfileExt _profile_ext;
        private town.Factors _factors;
        /// <summary>
        /// Cards keyed by type through aggGetType.
        /// </summary>
        private Dictionary<long, town.MonthCard> _month_cards;
        private town.Personal _personal;
        /// <summary>
        /// Purchased items keyed by item id through aggGetId.
        /// </summary>
        private Dictionary<long, town.Item> _purchase_payed;
        private town.Welfare _welfare;
        private town.TrainingProduce _training;
        /// <summary>
        /// Troop levels keyed by troop_type through aggGetTroopType.
        /// </summary>
        private Dictionary<long, town.TroopLevel> _troop_levels;
        /// <summary>
        /// Worker dorms keyed by each dorm's bid through aggGetDormBid.
        /// </summary>
        private Dictionary<long, town.WorkerDorm> _worker_dorms;
        /// <summary>
        /// A Checksum record from the common types, carried as a sub-object under tag 13.
        /// </summary>
        private common.Checksum _checksum;
        public Town() : base(max_field_count) {}
        public Town(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public town.TownProfile profile {
            get {
                return _profile;
            }
            set {
                // Each setter marks only its own slot. Assigning profile leaves profile_ext and
                // every other field absent.
                has_field.set_field(0, true);
                _profile = value;
            }
        }

        public bool HasProfile {
            get {
                return has_field.has_field(0);
            }
        }

        public Dictionary<long, town.BuildingProfile> layout {
            get {
                return _layout;
            }
            set {
                // The dictionary is stored by reference, so the caller and this record share it.
                has_field.set_field(1, true);
                _layout = value;
            }
        }

        public bool HasLayout {
            get {
                return has_field.has_field(1);
            }
        }

        public town.LayoutExt layout_ext {
            get {
                return _layout_ext;
            }
            set {
                has_field.set_field(2, true);
                _layout_ext = value;
            }
        }

        public bool HasLayout_ext {
            get {
                return has_field.has_field(2);
            }
        }

        public town.TownProfileExt profile_ext {
            get {
                return _profile_ext;
            }
            set {
                has_field.set_field(3, true);
                _profile_ext = value;
            }
        }

        public bool HasProfile_ext {
            get {
                return has_field.has_field(3);
            }
        }

        public town.Factors factors {
            get {
                return _factors;
            }
            set {
                has_field.set_field(4, true);
                _factors = value;
            }
        }

        public bool HasFactors {
            get {
                return has_field.has_field(4);
            }
        }

        public Dictionary<long, town.MonthCard> month_cards {
            get {
                return _month_cards;
            }
            set {
                has_field.set_field(5, true);
                _month_cards = value;
            }
        }

        public bool HasMonth_cards {
            get {
                return has_field.has_field(5);
            }
        }

        public town.Personal personal {
            get {
                return _personal;
            }
            set {
                has_field.set_field(6, true);
                _personal = value;
            }
        }

        public bool HasPersonal {
            get {
                return has_field.has_field(6);
            }
        }

        public Dictionary<long, town.Item> purchase_payed {
            get {
                return _purchase_payed;
            }
            set {
                has_field.set_field(7, true);
                _purchase_payed = value;
            }
        }

        public bool HasPurchase_payed {
            get {
                return has_field.has_field(7);
            }
        }

        public town.Welfare welfare {
            get {
                return _welfare;
            }
            set {
                has_field.set_field(8, true);
                _welfare = value;
            }
        }

        public bool HasWelfare {
            get {
                return has_field.has_field(8);
            }
        }

        public town.TrainingProduce training {
            get {
                return _training;
            }
            set {
                has_field.set_field(9, true);
                _training = value;
            }
        }

        public bool HasTraining {
            get {
                return has_field.has_field(9);
            }
        }

        public Dictionary<long, town.TroopLevel> troop_levels {
            get {
                return _troop_levels;
            }
            set {
                has_field.set_field(10, true);
                _troop_levels = value;
            }
        }

        public bool HasTroop_levels {
            get {
                return has_field.has_field(10);
            }
        }

        public Dictionary<long, town.WorkerDorm> worker_dorms {
            get {
                return _worker_dorms;
            }
            set {
                has_field.set_field(11, true);
                _worker_dorms = value;
            }
        }

        public bool HasWorker_dorms {
            get {
                return has_field.has_field(11);
            }
        }

        public common.Checksum checksum {
            get {
                return _checksum;
            }
            set {
                // Assigning a checksum does not compute anything. The record is stored and encoded
                // as given.
                has_field.set_field(12, true);
                _checksum = value;
            }
        }

        public bool HasChecksum {
            get {
                return has_field.has_field(12);
            }
        }

        /// <summary>
        /// One of five static key functions, one per map field, each reading the key from a decoded
        /// value. Because they are static, one delegate serves every Town.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.BuildingProfile> aggGetBid = v =>v.bid;

        /// <summary>
        /// Extracts MonthCard.type, so a card with type 2 is stored under key 2.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.MonthCard> aggGetType = v =>v.type;

        /// <summary>
        /// Extracts Item.id for purchase_payed.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.Item> aggGetId = v =>v.id;

        /// <summary>
        /// Extracts troop_type from each TroopLevel.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.TroopLevel> aggGetTroopType = v =>v.troop_type;

        /// <summary>
        /// Kept separate from aggGetBid because it reads bid from a WorkerDorm rather than a
        /// BuildingProfile.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.WorkerDorm> aggGetDormBid = v =>v.bid;

        /// <summary>
        /// Tags 1 to 13 map to indices 0 to 12. Object fields use read_obj and keyed collections
        /// use read_map with the matching key function. Unknown tags are skipped, so a Town
        /// carrying extra fields still decodes. A repeated tag keeps the last value.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        profile = deserialize.read_obj<town.TownProfile>();
                        break;}
                case 2: {
                        layout = deserialize.read_map<long,town.BuildingProfile>(Town.aggGetBid);
                        break;}
                case 3: {
                        layout_ext = deserialize.read_obj<town.LayoutExt>();
                        break;}
                case 4: {
                        profile_ext = deserialize.read_obj<town.TownProfileExt>();
                        break;}
                case 5: {
                        factors = deserialize.read_obj<town.Factors>();
                        break;}
                case 6: {
                        // Each decoded MonthCard is keyed by its own type field.
                        month_cards = deserialize.read_map<long,town.MonthCard>(Town.aggGetType);
                        break;}
                case 7: {
                        personal = deserialize.read_obj<town.Personal>();
                        break;}
                case 8: {
                        purchase_payed = deserialize.read_map<long,town.Item>(Town.aggGetId);
                        break;}
                case 9: {
                        welfare = deserialize.read_obj<town.Welfare>();
                        break;}
                case 10: {
                        training = deserialize.read_obj<town.TrainingProduce>();
                        break;}
                case 11: {
                        troop_levels = deserialize.read_map<long,town.TroopLevel>(Town.aggGetTroopType);
                        break;}
                case 12: {
                        // Dorms are keyed by bid, using the dedicated aggGetDormBid.
                        worker_dorms = deserialize.read_map<long,town.WorkerDorm>(Town.aggGetDormBid);
                        break;}
                case 13: {
                        checksum = deserialize.read_obj<common.Checksum>();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the present fields in tag order. Single records go through write_obj, and each
        /// dictionary through the keyed write_obj overload, matching the read_obj and read_map
        /// calls in decode.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_obj(profile, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_obj<long,town.BuildingProfile>(layout, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_obj(layout_ext, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_obj(profile_ext, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_obj(factors, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_obj<long,town.MonthCard>(month_cards, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_obj(personal, 7);
            }
            if (has_field.has_field (7)) {
                serialize.write_obj<long,town.Item>(purchase_payed, 8);
            }
            if (has_field.has_field (8)) {
                serialize.write_obj(welfare, 9);
            }
            if (has_field.has_field (9)) {
                serialize.write_obj(training, 10);
            }
            if (has_field.has_field (10)) {
                serialize.write_obj<long,town.TroopLevel>(troop_levels, 11);
            }
            if (has_field.has_field (11)) {
                serialize.write_obj<long,town.WorkerDorm>(worker_dorms, 12);
            }
            if (has_field.has_field (12)) {
                // checksum goes last, under tag 13, after all the other present fields.
                serialize.write_obj(checksum, 13);
            }
            return serialize.close();
        }

        /// <summary>
        /// Object fields print with a label, while map fields print unlabeled as "key,{...};"
        /// pairs. A Town whose only field is layout, holding building 12, gives "{12,{bid:12;};}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            // Every present object or map must be non-null here, because ToString and foreach are
            // called on them.
            if (has_field.has_field (0)) {
                ret += "profile:" + profile.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                foreach(KeyValuePair<long,town.BuildingProfile> element in layout) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (2)) {
                ret += "layout_ext:" + layout_ext.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "profile_ext:" + profile_ext.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "factors:" + factors.ToString () + ";";
            }
            if (has_field.has_field (5)) {
                foreach(KeyValuePair<long,town.MonthCard> element in month_cards) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (6)) {
                ret += "personal:" + personal.ToString () + ";";
            }
            if (has_field.has_field (7)) {
                foreach(KeyValuePair<long,town.Item> element in purchase_payed) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (8)) {
                ret += "welfare:" + welfare.ToString () + ";";
            }
            if (has_field.has_field (9)) {
                ret += "training:" + training.ToString () + ";";
            }
            if (has_field.has_field (10)) {
                foreach(KeyValuePair<long,town.TroopLevel> element in troop_levels) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (11)) {
                foreach(KeyValuePair<long,town.WorkerDorm> element in worker_dorms) {
                    ret += element.Key.ToString () + "," + element.Value.ToString () + ";";
                }
            }
            if (has_field.has_field (12)) {
                ret += "checksum:" + checksum.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// Eleven integer modifiers and switches for the town. Factors wraps one with a session number.
    /// </summary>
    public class TownFactor : Sproto.SprotoTypeBase {
        /// <summary>
        /// Eleven properties use indices 0 to 10, and tags 1 to 11.
        /// </summary>
        private const int max_field_count = 12 ;
        private long _res_addition;
        private long _time_cost_discount;
        private long _devour_addition;
        private long _monster_addition;
        private long _hero_exp_addition;
        private long _portal_energy_addition;
        private long _devour_exp_addition;
        private long _crystal_package;
        private long _summon_switch;
        private long _activity_theme;
        private long _activity_point_switch;
        public TownFactor() : base(max_field_count) {}
        public TownFactor(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long res_addition {
            get {
                return _res_addition;
            }
            set {
                // Each modifier is a raw long. Any scaling or unit is left to the code that reads
                // it.
                has_field.set_field(0, true);
                _res_addition = value;
            }
        }

        public bool HasRes_addition {
            get {
                return has_field.has_field(0);
            }
        }

        public long time_cost_discount {
            get {
                return _time_cost_discount;
            }
            set {
                has_field.set_field(1, true);
                _time_cost_discount = value;
            }
        }

        public bool HasTime_cost_discount {
            get {
                return has_field.has_field(1);
            }
        }

        public long devour_addition {
            get {
                return _devour_addition;
            }
            set {
                has_field.set_field(2, true);
                _devour_addition = value;
            }
        }

        public bool HasDevour_addition {
            get {
                return has_field.has_field(2);
            }
        }

        public long monster_addition {
            get {
                return _monster_addition;
            }
            set {
                has_field.set_field(3, true);
                _monster_addition = value;
            }
        }

        public bool HasMonster_addition {
            get {
                return has_field.has_field(3);
            }
        }

        public long hero_exp_addition {
            get {
                return _hero_exp_addition;
            }
            set {
                has_field.set_field(4, true);
                _hero_exp_addition = value;
            }
        }

        public bool HasHero_exp_addition {
            get {
                return has_field.has_field(4);
            }
        }

        public long portal_energy_addition {
            get {
                return _portal_energy_addition;
            }
            set {
                has_field.set_field(5, true);
                _portal_energy_addition = value;
            }
        }

        public bool HasPortal_energy_addition {
            get {
                return has_field.has_field(5);
            }
        }

        public long devour_exp_addition {
            get {
                return _devour_exp_addition;
            }
            set {
                has_field.set_field(6, true);
                _devour_exp_addition = value;
            }
        }

        public bool HasDevour_exp_addition {
            get {
                return has_field.has_field(6);
            }
        }

        public long crystal_package {
            get {
                return _crystal_package;
            }
            set {
                has_field.set_field(7, true);
                _crystal_package = value;
            }
        }

        public bool HasCrystal_package {
            get {
                return has_field.has_field(7);
            }
        }

        public long summon_switch {
            get {
                return _summon_switch;
            }
            set {
                // A switch is carried as a long like the other fields. No value is interpreted
                // here.
                has_field.set_field(8, true);
                _summon_switch = value;
            }
        }

        public bool HasSummon_switch {
            get {
                return has_field.has_field(8);
            }
        }

        public long activity_theme {
            get {
                return _activity_theme;
            }
            set {
                has_field.set_field(9, true);
                _activity_theme = value;
            }
        }

        public bool HasActivity_theme {
            get {
                return has_field.has_field(9);
            }
        }

        public long activity_point_switch {
            get {
                return _activity_point_switch;
            }
            set {
                has_field.set_field(10, true);
                _activity_point_switch = value;
            }
        }

        public bool HasActivity_point_switch {
            get {
                return has_field.has_field(10);
            }
        }

        /// <summary>
        /// Every tag reads an integer. Tag n fills the property at index n-1, so tag 9 fills
        /// summon_switch and tag 11 fills activity_point_switch.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        res_addition = deserialize.read_integer();
                        break;}
                case 2: {
                        time_cost_discount = deserialize.read_integer();
                        break;}
                case 3: {
                        devour_addition = deserialize.read_integer();
                        break;}
                case 4: {
                        monster_addition = deserialize.read_integer();
                        break;}
                case 5: {
                        hero_exp_addition = deserialize.read_integer();
                        break;}
                case 6: {
                        portal_energy_addition = deserialize.read_integer();
                        break;}
                case 7: {
                        devour_exp_addition = deserialize.read_integer();
                        break;}
                case 8: {
                        crystal_package = deserialize.read_integer();
                        break;}
                case 9: {
                        summon_switch = deserialize.read_integer();
                        break;}
                case 10: {
                        activity_theme = deserialize.read_integer();
                        break;}
                case 11: {
                        activity_point_switch = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the modifiers that were set. An empty TownFactor encodes with no fields.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(res_addition, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(time_cost_discount, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(devour_addition, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_integer(monster_addition, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(hero_exp_addition, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_integer(portal_energy_addition, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_integer(devour_exp_addition, 7);
            }
            if (has_field.has_field (7)) {
                serialize.write_integer(crystal_package, 8);
            }
            if (has_field.has_field (8)) {
                serialize.write_integer(summon_switch, 9);
            }
            if (has_field.has_field (9)) {
                serialize.write_integer(activity_theme, 10);
            }
            if (has_field.has_field (10)) {
                serialize.write_integer(activity_point_switch, 11);
            }
            return serialize.close();
        }

        /// <summary>
        /// Only set modifiers print: res_addition 10 with summon_switch 1 gives
        /// "{res_addition:10;summon_switch:1;}".
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "res_addition:" + res_addition.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "time_cost_discount:" + time_cost_discount.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "devour_addition:" + devour_addition.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "monster_addition:" + monster_addition.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "hero_exp_addition:" + hero_exp_addition.ToString () + ";";
            }
            if (has_field.has_field (5)) {
                ret += "portal_energy_addition:" + portal_energy_addition.ToString () + ";";
            }
            if (has_field.has_field (6)) {
                ret += "devour_exp_addition:" + devour_exp_addition.ToString () + ";";
            }
            if (has_field.has_field (7)) {
                ret += "crystal_package:" + crystal_package.ToString () + ";";
            }
            if (has_field.has_field (8)) {
                ret += "summon_switch:" + summon_switch.ToString () + ";";
            }
            if (has_field.has_field (9)) {
                ret += "activity_theme:" + activity_theme.ToString () + ";";
            }
            if (has_field.has_field (10)) {
                ret += "activity_point_switch:" + activity_point_switch.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// The town's identity and progress: name, castle_level, castle_style, castle_theme, level,
    /// exp, vip_level, vip_point, flag_change_time, guild_id and medal.
    /// </summary>
    public class TownProfile : Sproto.SprotoTypeBase {
        /// <summary>
        /// Eleven properties use indices 0 to 10, and tags 1 to 11.
        /// </summary>
        private const int max_field_count = 12 ;
        private string _name;
        private long _castle_level;
        private long _castle_style;
        /// <summary>
        /// Nested TownTheme, read and written as a whole sub-object under tag 4.
        /// </summary>
        private town.TownTheme _castle_theme;
        private long _level;
        private long _exp;
        private long _vip_level;
        private long _vip_point;
        private long _flag_change_time;
        private long _guild_id;
        private long _medal;
        public TownProfile() : base(max_field_count) {}
        public TownProfile(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public string name {
            get {
                return _name;
            }
            set {
                // name is the only string field. Assigning null still marks it present, and
                // ToString then needs a non-null value.
                has_field.set_field(0, true);
                _name = value;
            }
        }

        public bool HasName {
            get {
                return has_field.has_field(0);
            }
        }

        public long castle_level {
            get {
                return _castle_level;
            }
            set {
                has_field.set_field(1, true);
                _castle_level = value;
            }
        }

        public bool HasCastle_level {
            get {
                return has_field.has_field(1);
            }
        }

        public long castle_style {
            get {
                return _castle_style;
            }
            set {
                has_field.set_field(2, true);
                _castle_style = value;
            }
        }

        public bool HasCastle_style {
            get {
                return has_field.has_field(2);
            }
        }

        public town.TownTheme castle_theme {
            get {
                return _castle_theme;
            }
            set {
                has_field.set_field(3, true);
                _castle_theme = value;
            }
        }

        public bool HasCastle_theme {
            get {
                return has_field.has_field(3);
            }
        }

        public long level {
            get {
                return _level;
            }
            set {
                has_field.set_field(4, true);
                _level = value;
            }
        }

        public bool HasLevel {
            get {
                return has_field.has_field(4);
            }
        }

        public long exp {
            get {
                return _exp;
            }
            set {
                has_field.set_field(5, true);
                _exp = value;
            }
        }

        public bool HasExp {
            get {
                return has_field.has_field(5);
            }
        }

        public long vip_level {
            get {
                return _vip_level;
            }
            set {
                has_field.set_field(6, true);
                _vip_level = value;
            }
        }

        public bool HasVip_level {
            get {
                return has_field.has_field(6);
            }
        }

        public long vip_point {
            get {
                return _vip_point;
            }
            set {
                has_field.set_field(7, true);
                _vip_point = value;
            }
        }

        public bool HasVip_point {
            get {
                return has_field.has_field(7);
            }
        }

        public long flag_change_time {
            get {
                return _flag_change_time;
            }
            set {
                has_field.set_field(8, true);
                _flag_change_time = value;
            }
        }

        public bool HasFlag_change_time {
            get {
                return has_field.has_field(8);
            }
        }

        public long guild_id {
            get {
                return _guild_id;
            }
            set {
                // guild_id is a plain integer. Nothing here connects it to the guild record types.
                has_field.set_field(9, true);
                _guild_id = value;
            }
        }

        public bool HasGuild_id {
            get {
                return has_field.has_field(9);
            }
        }

        public long medal {
            get {
                return _medal;
            }
            set {
                has_field.set_field(10, true);
                _medal = value;
            }
        }

        public bool HasMedal {
            get {
                return has_field.has_field(10);
            }
        }

        /// <summary>
        /// Tag 1 is a string, tag 4 a nested TownTheme and the rest integers. Unknown tags are
        /// skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        name = deserialize.read_string();
                        break;}
                case 2: {
                        castle_level = deserialize.read_integer();
                        break;}
                case 3: {
                        castle_style = deserialize.read_integer();
                        break;}
                case 4: {
                        castle_theme = deserialize.read_obj<town.TownTheme>();
                        break;}
                case 5: {
                        level = deserialize.read_integer();
                        break;}
                case 6: {
                        exp = deserialize.read_integer();
                        break;}
                case 7: {
                        vip_level = deserialize.read_integer();
                        break;}
                case 8: {
                        vip_point = deserialize.read_integer();
                        break;}
                case 9: {
                        flag_change_time = deserialize.read_integer();
                        break;}
                case 10: {
                        guild_id = deserialize.read_integer();
                        break;}
                case 11: {
                        medal = deserialize.read_integer();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the present fields in tag order, with castle_theme as a sub-object under tag 4.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_string(name, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(castle_level, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_integer(castle_style, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_obj(castle_theme, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(level, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_integer(exp, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_integer(vip_level, 7);
            }
            if (has_field.has_field (7)) {
                serialize.write_integer(vip_point, 8);
            }
            if (has_field.has_field (8)) {
                serialize.write_integer(flag_change_time, 9);
            }
            if (has_field.has_field (9)) {
                serialize.write_integer(guild_id, 10);
            }
            if (has_field.has_field (10)) {
                serialize.write_integer(medal, 11);
            }
            return serialize.close();
        }

        /// <summary>
        /// name "A" with level 3 prints "{name:A;level:3;}". castle_theme, when present, embeds its
        /// own text.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "name:" + name.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "castle_level:" + castle_level.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "castle_style:" + castle_style.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "castle_theme:" + castle_theme.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "level:" + level.ToString () + ";";
            }
            if (has_field.has_field (5)) {
                ret += "exp:" + exp.ToString () + ";";
            }
            if (has_field.has_field (6)) {
                ret += "vip_level:" + vip_level.ToString () + ";";
            }
            if (has_field.has_field (7)) {
                ret += "vip_point:" + vip_point.ToString () + ";";
            }
            if (has_field.has_field (8)) {
                ret += "flag_change_time:" + flag_change_time.ToString () + ";";
            }
            if (has_field.has_field (9)) {
                ret += "guild_id:" + guild_id.ToString () + ";";
            }
            if (has_field.has_field (10)) {
                ret += "medal:" + medal.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    public partial class TownProfileExt : Sproto.SprotoTypeBase {
        /// <summary>
        /// Building techs keyed by bid through aggGetBid.
        /// </summary>
        private Dictionary<long, town.BuildingTech> _building_techs;
        /// <summary>
        /// Troop techs keyed by troop_type through aggGetTroopType.
        /// </summary>
        private Dictionary<long, town.TroopTech> _troop_techs;
        public TownProfileExt() : base(max_field_count) {}
        /// <summary>
        /// Decodes at once from the buffer, so both maps are filled when the constructor returns.
        /// </summary>
        public TownProfileExt(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public Dictionary<long, town.BuildingTech> building_techs {
            get {
                return _building_techs;
            }
            set {
                // building_techs uses presence index 0 and troop_techs index 1.
                has_field.set_field(0, true);
                _building_techs = value;
            }
        }

        public bool HasBuilding_techs {
            get {
                return has_field.has_field(0);
            }
        }

        public Dictionary<long, town.TroopTech> troop_techs {
            get {
                return _troop_techs;
            }
            set {
                has_field.set_field(1, true);
                _troop_techs = value;
            }
        }

        public bool HasTroop_techs {
            get {
                return has_field.has_field(1);
            }
        }

        /// <summary>
        /// Keys each BuildingTech by its bid. This static is separate from the ones in Town and
        /// LayoutProfile because it is typed for BuildingTech.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.BuildingTech> aggGetBid = v =>v.bid;

        /// <summary>
        /// Keys each TroopTech by troop_type.
        /// </summary>
        static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.TroopTech> aggGetTroopType = v =>v.troop_type;

        /// <summary>
        /// Tag 1 rebuilds building_techs and tag 2 rebuilds troop_techs, each replacing any
        /// previous dictionary. Unknown tags are skipped.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        building_techs = deserialize.read_map<long,town.BuildingTech>(TownProfileExt.aggGetBid);
                        break;}
                case 2: {
                        troop_techs = deserialize.read_map<long,town.TroopTech>(TownProfileExt.aggGetTroopType);
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// town has no fields, so every tag is skipped until read_tag returns -1.
    /// </summary>
    protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {

            switch(tag) {
            default: {
                    deserialize.read_unknow_data();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Opens and closes the serializer with nothing between, which writes an empty record.
    /// </summary>
    public override int encode (Sproto.SprotoStream stream) {
        serialize.open(stream);
        return serialize.close();
    }

    /// <summary>
    /// Always returns "{}".
    /// </summary>
    override public string ToString() {
        string ret = "{";
        ret += "}";
         return ret;
    }
}
}
