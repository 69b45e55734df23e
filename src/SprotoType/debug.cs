/*
 * Declares debug, an empty Sproto message that only groups the nested DelayInfo, a pair of longs
 * named dtype and dvalue. DelayInfo sets a presence bit in each setter and encodes only the
 * present fields, as tags 1 and 2. It decodes them back through the same setters and skips any
 * other tag. debug itself carries no fields, so encoding it writes nothing and decoding it drops
 * all input.
 */
namespace SprotoType {
using Sproto;
using System.Collections.Generic;
public class debug : Sproto.SprotoTypeBase {
    private const int max_field_count = 0 ;
    public debug() : base(max_field_count) {}
    public debug(byte[] buffer) : base(max_field_count, buffer) {
        decode();
    }

    public class DelayInfo : Sproto.SprotoTypeBase {
        private const int max_field_count = 2 ;
        private long _dtype;
        private long _dvalue;
        public DelayInfo() : base(max_field_count) {}
        /// <summary>
        /// Decoding runs as soon as the base constructor has taken the buffer.
        /// </summary>
        public DelayInfo(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public long dtype {
            get {
                return _dtype;
            }
            set {
                // dtype is bit 0 and tag 1; assigning 0 still marks it present, so it is still
                // encoded.
                has_field.set_field(0, true);
                _dtype = value;
            }
        }

        public bool HasDtype {
            get {
                return has_field.has_field(0);
            }
        }

        public long dvalue {
            get {
                return _dvalue;
            }
            set {
                // dvalue is bit 1 and tag 2, set independently of dtype.
                has_field.set_field(1, true);
                _dvalue = value;
            }
        }

        public bool HasDvalue {
            get {
                return has_field.has_field(1);
            }
        }

        protected override void decode() {
            int tag = -1;
            // Reads until read_tag returns -1; a repeated tag keeps its last value and unknown
            // tags are skipped.
            while (-1 != (tag = deserialize.read_tag())) {

                switch(tag) {
                case 1: {
                        dtype = deserialize.read_integer();
                        break;}
                case 2: {
                        dvalue = deserialize.read_integer();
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
            // Example: dtype = 1 and dvalue = 500 encode as tags 1 and 2 and print as
            // {dtype:1;dvalue:500;}; with only dvalue set, only tag 2 is written.
            if (has_field.has_field (0)) {
                serialize.write_integer(dtype, 1);
            }
            if (has_field.has_field (1)) {
                serialize.write_integer(dvalue, 2);
            }
            return serialize.close();
        }

        override public string ToString() {
            string ret = "{";
            if (has_field.has_field (0)) {
                ret += "dtype:" + dtype.ToString () + ";";
            }
            if (has_field.has_field (1)) {
                ret += "dvalue:" + dvalue.ToString () + ";";
            }
            ret += "}";
             return ret;
        }
    }

    protected override void decode() {
        int tag = -1;
        // No tags are known here, so any input is read and discarded.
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
        serialize.open(stream);
        return serialize.close();
    }

    override public string ToString() {
        string ret = "{";
        ret += "}";
         return ret;
    }
}
}
