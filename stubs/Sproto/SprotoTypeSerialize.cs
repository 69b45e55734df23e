// Stands in for the sproto C# runtime: writes one message in the sproto wire format.
using System;
using System.Collections.Generic;
using System.Text;

namespace Sproto {
    /// <summary>
    /// Collects the fields of one message between open and close, then writes the message: a
    /// 16-bit field count, one 16-bit word per field, then the data part. Fields must come in
    /// ascending tag order. Small non-negative integers and booleans live in their field word;
    /// everything else goes to the data part behind a 32-bit length.
    /// </summary>
    public class SprotoTypeSerialize {
        // The largest integer a field word can hold: words are (value + 1) * 2 and fit 16 bits.
        private const long MAX_INLINE = 0x7ffe;
        // One odd word can skip at most this many tags.
        private const int MAX_SKIP = 0x8000;

        private SprotoStream mStream;
        private readonly List<int> mFields = new List<int>();
        private readonly SprotoStream mData = new SprotoStream();
        private SprotoStream mScratch;
        private int mLastTag = -1;

        public SprotoTypeSerialize(int max_field_count) {
        }

        public void open(SprotoStream stream) {
            if (stream == null) {
                throw new ArgumentNullException("stream");
            }
            mStream = stream;
            mFields.Clear();
            mData.Seek(0, System.IO.SeekOrigin.Begin);
            mLastTag = -1;
        }

        /// <summary>
        /// Writes the message at the stream's position and returns its size in bytes.
        /// </summary>
        public int close() {
            if (mFields.Count > 0xffff) {
                throw new InvalidOperationException("sproto: too many field words");
            }
            write_uint16(mStream, mFields.Count);
            foreach (int word in mFields) {
                write_uint16(mStream, word);
            }
            mStream.Write(mData.Buffer, 0, mData.Position);
            int size = 2 + mFields.Count * 2 + mData.Position;
            mStream = null;
            return size;
        }

        public void write_integer(long integer, int tag) {
            if (integer >= 0 && integer <= MAX_INLINE) {
                write_field(tag, (int)((integer + 1) * 2));
                return;
            }
            write_field(tag, 0);
            if (integer >= int.MinValue && integer <= int.MaxValue) {
                write_int32(mData, 4);
                write_int32(mData, (int)integer);
            } else {
                write_int32(mData, 8);
                write_int64(mData, integer);
            }
        }

        /// <summary>
        /// An integer array: a size byte (4 or 8) and then the elements, all of that size. An
        /// empty array has no size byte.
        /// </summary>
        public void write_integer(List<long> integer_list, int tag) {
            write_field(tag, 0);
            if (integer_list == null || integer_list.Count == 0) {
                write_int32(mData, 0);
                return;
            }
            int width = 4;
            foreach (long v in integer_list) {
                if (v < int.MinValue || v > int.MaxValue) {
                    width = 8;
                    break;
                }
            }
            write_int32(mData, 1 + integer_list.Count * width);
            mData.WriteByte((byte)width);
            foreach (long v in integer_list) {
                if (width == 4) {
                    write_int32(mData, (int)v);
                } else {
                    write_int64(mData, v);
                }
            }
        }

        public void write_boolean(bool b, int tag) {
            write_field(tag, b ? 4 : 2);
        }

        public void write_boolean(List<bool> b_list, int tag) {
            write_field(tag, 0);
            int count = b_list == null ? 0 : b_list.Count;
            write_int32(mData, count);
            for (int i = 0; i < count; i++) {
                mData.WriteByte(b_list[i] ? (byte)1 : (byte)0);
            }
        }

        public void write_string(string str, int tag) {
            write_field(tag, 0);
            write_bytes(mData, encode_string(str));
        }

        public void write_string(List<string> str_list, int tag) {
            write_field(tag, 0);
            int lengthAt = reserve_length(mData);
            if (str_list != null) {
                foreach (string str in str_list) {
                    write_bytes(mData, encode_string(str));
                }
            }
            fill_length(mData, lengthAt);
        }

        /// <summary>A nested struct, as its own encoding. A null object is left out.</summary>
        public void write_obj(SprotoTypeBase obj, int tag) {
            if (obj == null) {
                return;
            }
            write_field(tag, 0);
            write_struct(obj);
        }

        /// <summary>A struct array: each element is its 32-bit size and then its encoding.</summary>
        public void write_obj<T>(List<T> obj_list, int tag) where T : SprotoTypeBase {
            write_field(tag, 0);
            int lengthAt = reserve_length(mData);
            if (obj_list != null) {
                foreach (T obj in obj_list) {
                    write_struct(obj);
                }
            }
            fill_length(mData, lengthAt);
        }

        /// <summary>
        /// A map goes out as the struct array of its values; the reader rebuilds the keys from a
        /// field of each value.
        /// </summary>
        public void write_obj<TK, TV>(Dictionary<TK, TV> map, int tag) where TV : SprotoTypeBase {
            write_field(tag, 0);
            int lengthAt = reserve_length(mData);
            if (map != null) {
                foreach (KeyValuePair<TK, TV> pair in map) {
                    write_struct(pair.Value);
                }
            }
            fill_length(mData, lengthAt);
        }

        private void write_field(int tag, int word) {
            if (tag <= mLastTag) {
                throw new InvalidOperationException("sproto: tag " + tag + " written after tag " + mLastTag);
            }
            int gap = tag - mLastTag - 1;
            while (gap > 0) {
                int skip = Math.Min(gap, MAX_SKIP);
                mFields.Add(skip * 2 - 1);
                gap -= skip;
            }
            mFields.Add(word);
            mLastTag = tag;
        }

        private void write_struct(SprotoTypeBase obj) {
            if (obj == null) {
                throw new ArgumentNullException("obj", "sproto: null element in a struct array");
            }
            SprotoStream scratch = mScratch ?? new SprotoStream();
            mScratch = null;
            scratch.Seek(0, System.IO.SeekOrigin.Begin);
            int size = obj.encode(scratch);
            write_int32(mData, size);
            mData.Write(scratch.Buffer, 0, size);
            mScratch = scratch;
        }

        private static byte[] encode_string(string str) {
            return str == null ? new byte[0] : Encoding.UTF8.GetBytes(str);
        }

        private static void write_bytes(SprotoStream stream, byte[] bytes) {
            write_int32(stream, bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static int reserve_length(SprotoStream stream) {
            int at = stream.Position;
            write_int32(stream, 0);
            return at;
        }

        private static void fill_length(SprotoStream stream, int at) {
            int end = stream.Position;
            stream.Seek(at, System.IO.SeekOrigin.Begin);
            write_int32(stream, end - at - 4);
            stream.Seek(end, System.IO.SeekOrigin.Begin);
        }

        private static void write_uint16(SprotoStream stream, int v) {
            stream.WriteByte((byte)(v & 0xff));
            stream.WriteByte((byte)((v >> 8) & 0xff));
        }

        private static void write_int32(SprotoStream stream, int v) {
            stream.WriteByte((byte)(v & 0xff));
            stream.WriteByte((byte)((v >> 8) & 0xff));
            stream.WriteByte((byte)((v >> 16) & 0xff));
            stream.WriteByte((byte)((v >> 24) & 0xff));
        }

        private static void write_int64(SprotoStream stream, long v) {
            write_int32(stream, (int)(v & 0xffffffffL));
            write_int32(stream, (int)(v >> 32));
        }
    }
}
