/*
 * Defines the guild message record for the Sproto wire format. MsgData holds seven optional
 * values, and each setter sets a presence bit in the base's has_field, so encode writes only the
 * fields that were assigned or decoded. The buffer constructor decodes at once: it reads tags
 * until read_tag returns -1 and sends each one to a setter, so a decoded record reports the same
 * Has flags as one built by hand. Wire tags are the presence index plus one, and decode, encode
 * and ToString all rely on that mapping. The outer guild type has no fields, so it skips
 * everything it reads and writes nothing.
 */
namespace SprotoType {
using Sproto;
using System.Collections.Generic;
/// <summary>
/// Has no fields of its own. It holds MsgData and round-trips as an empty record.
/// </summary>
public class guild : Sproto.SprotoTypeBase {
    private const int max_field_count = 0 ;
    public guild() : base(max_field_count) {}
    /// <summary>
    /// decode runs inside the constructor, so any exception it raises comes out of this
    /// constructor.
    /// </summary>
    public guild(byte[] buffer) : base(max_field_count, buffer) {
        decode();
    }

    /// <summary>
    /// Each property pairs a backing field with a presence index n and wire tag n+1. For example,
    /// msg uses index 3 and tag 4, and op_data uses index 6 and tag 7.
    /// </summary>
    public class MsgData : Sproto.SprotoTypeBase {
        /// <summary>
        /// Sizes the base's presence flags. The properties below use indices 0 through 6.
        /// </summary>
        private const int max_field_count = 8 ;
        private long _type;
        private long _uid;
        private string _name;
        private string _msg;
        private long _timestamp;
        private long _op;
        private string _op_data;
        public MsgData() : base(max_field_count) {}
        public MsgData(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long type {
            get {
                return _type;
            }
            set {
                // Assigning any value, even 0, marks type present, so an explicit 0 is still
                // encoded. Only fields that were never assigned stay absent.
                has_field.set_field(0, true);
                _type = value;
            }
        }

        /// <summary>
        /// The getter returns 0 both when type is absent and when it was set to 0, so this flag is
        /// the only way to tell the two apart.
        /// </summary>
        public bool HasType {
            get {
                return has_field.has_field(0);
            }
        }

        public long uid {
            get {
                return _uid;
            }
            set {
                has_field.set_field(1, true);
                _uid = value;
            }
        }

        public bool HasUid {
            get {
                return has_field.has_field(1);
            }
        }

        public string name {
            get {
                return _name;
            }
            set {
                // Assigning null still sets presence bit 2, and that matters for encode and
                // ToString.
                has_field.set_field(2, true);
                _name = value;
            }
        }

        public bool HasName {
            get {
                return has_field.has_field(2);
            }
        }

        public string msg {
            get {
                return _msg;
            }
            set {
                has_field.set_field(3, true);
                _msg = value;
            }
        }

        public bool HasMsg {
            get {
                return has_field.has_field(3);
            }
        }

        public long timestamp {
            get {
                return _timestamp;
            }
            set {
                has_field.set_field(4, true);
                _timestamp = value;
            }
        }

        public bool HasTimestamp {
            get {
                return has_field.has_field(4);
            }
        }

        public long op {
            get {
                return _op;
            }
            set {
                has_field.set_field(5, true);
                _op = value;
            }
        }

        public bool HasOp {
            get {
                return has_field.has_field(5);
            }
        }

        public string op_data {
            get {
                return _op_data;
            }
            set {
                has_field.set_field(6, true);
                _op_data = value;
            }
        }

        public bool HasOp_data {
            get {
                return has_field.has_field(6);
            }
        }

        /// <summary>
        /// Reads tag and value pairs until read_tag yields -1. It goes through the setters rather
        /// than the backing fields, and that is what sets the presence bits. A tag that appears
        /// twice keeps the last value read. Unknown tags are consumed by read_unknow_data, so
        /// records with extra fields still decode.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        type = deserialize.read_integer();
                        break;}
                case 2: {
                        uid = deserialize.read_integer();
                        break;}
                case 3: {
                        name = deserialize.read_string();
                        break;}
                case 4: {
                        msg = deserialize.read_string();
                        break;}
                case 5: {
                        timestamp = deserialize.read_integer();
                        break;}
                case 6: {
                        op = deserialize.read_integer();
                        break;}
                case 7: {
                        op_data = deserialize.read_string();
                        break;}
                default: {
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the present fields, in ascending tag order, between open and close. The int
        /// it returns is whatever serialize.close reports.
        /// </summary>
        public override int encode (Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field (0)) {
                serialize.write_integer(type, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(uid, 2);
            }
            if (has_field.has_field (2)) {
                serialize.write_string(name, 3);
            }
            if (has_field.has_field (3)) {
                serialize.write_string(msg, 4);
            }
            if (has_field.has_field (4)) {
                serialize.write_integer(timestamp, 5);
            }
            if (has_field.has_field (5)) {
                serialize.write_integer(op, 6);
            }
            if (has_field.has_field (6)) {
                serialize.write_string(op_data, 7);
            }
            return serialize.close();
        }

        /// <summary>
        /// Builds "{name:value;...}" from the present fields only. For example, type 2 with msg
        /// "hi" yields "{type:2;msg:hi;}". Any string field marked present must be non-null here,
        /// because ToString is called on it.
        /// </summary>
        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "type:" + type.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "uid:" + uid.ToString () + ";";
            }
            if (has_field.has_field (2)) {
                ret += "name:" + name.ToString () + ";";
            }
            if (has_field.has_field (3)) {
                ret += "msg:" + msg.ToString () + ";";
            }
            if (has_field.has_field (4)) {
                ret += "timestamp:" + timestamp.ToString () + ";";
            }
            if (has_field.has_field (5)) {
                ret += "op:" + op.ToString () + ";";
            }
            if (has_field.has_field (6)) {
                ret += "op_data:" + op_data.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    /// <summary>
    /// guild defines no tags, so every field read is skipped until read_tag returns -1.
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
    /// Opens and immediately closes the serializer, which produces an encoding with no fields.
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
