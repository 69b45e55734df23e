// Stands in for the sproto C# runtime: reads one message in the sproto wire format.
using System;
using System.Collections.Generic;
using System.Text;

namespace Sproto {
    /// <summary>
    /// Walks the field words of one message. read_tag moves to the next present field and returns
    /// its tag, or -1 after the last one; the read_* call that follows reads that field's value.
    /// </summary>
    public class SprotoTypeDeserialize {
        /// <summary>Gives the map key of a decoded element, such as its id field.</summary>
        public delegate TK gen_key_func<TK, TV>(TV v);

        private byte[] mBuffer;
        private int mBegin;
        private int mFieldCount;
        private int mFieldIndex;
        private int mTag;
        private int mWord;
        private int mDataPos;
        private int mDataStart;
        private int mDataLength;
        private int mSize;

        public SprotoTypeDeserialize() {
            clear();
        }

        public SprotoTypeDeserialize(byte[] data) {
            init(data);
        }

        /// <summary>Size in bytes of the message read by the last init.</summary>
        public int size {
            get {
                return mSize;
            }
        }

        public void init(byte[] data, int offset = 0) {
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            init(data, offset, data.Length - offset);
        }

        /// <summary>
        /// Reads the message that starts at offset, within length bytes. Its size is known at
        /// once: the header, the field words and every data-part block.
        /// </summary>
        public void init(byte[] data, int offset, int length) {
            SprotoTypeReader reader = new SprotoTypeReader(data, offset, length);
            int fieldCount = reader.ReadUInt16();
            int headerStart = reader.Position;
            reader.Skip(fieldCount * 2);
            int dataStart = reader.Position;
            for (int i = 0; i < fieldCount; i++) {
                if (read_word(data, headerStart, i) == 0) {
                    reader.Skip(reader.ReadLength());
                }
            }
            mBuffer = data;
            mBegin = offset;
            mFieldCount = fieldCount;
            mFieldIndex = 0;
            mTag = -1;
            mWord = -1;
            mDataPos = dataStart;
            mDataStart = 0;
            mDataLength = 0;
            mSize = reader.Offset;
        }

        public void clear() {
            mBuffer = null;
            mBegin = 0;
            mFieldCount = 0;
            mFieldIndex = 0;
            mTag = -1;
            mWord = -1;
            mDataPos = 0;
            mDataStart = 0;
            mDataLength = 0;
            mSize = 0;
        }

        public int read_tag() {
            while (mFieldIndex < mFieldCount) {
                int word = read_word(mBuffer, mBegin + 2, mFieldIndex++);
                if ((word & 1) != 0) {
                    // An odd word skips (word + 1) / 2 tags and carries no value.
                    mTag += (word + 1) / 2;
                    continue;
                }
                mTag++;
                mWord = word;
                if (word == 0) {
                    SprotoTypeReader reader = new SprotoTypeReader(mBuffer, mDataPos, mBuffer.Length - mDataPos);
                    mDataLength = reader.ReadLength();
                    mDataStart = reader.Position;
                    mDataPos = mDataStart + mDataLength;
                } else {
                    mDataStart = 0;
                    mDataLength = 0;
                }
                return mTag;
            }
            return -1;
        }

        public long read_integer() {
            if (mWord > 0) {
                return mWord / 2 - 1;
            }
            SprotoTypeReader reader = data_reader();
            if (mDataLength == 4) {
                return reader.ReadInt32();
            }
            if (mDataLength == 8) {
                return reader.ReadInt64();
            }
            throw new FormatException("sproto: integer of " + mDataLength + " bytes in tag " + mTag);
        }

        public List<long> read_integer_list() {
            SprotoTypeReader reader = data_reader();
            List<long> list = new List<long>();
            if (mDataLength == 0) {
                return list;
            }
            int width = reader.ReadByte();
            if ((width != 4 && width != 8) || (mDataLength - 1) % width != 0) {
                throw new FormatException("sproto: bad integer array in tag " + mTag);
            }
            int count = (mDataLength - 1) / width;
            for (int i = 0; i < count; i++) {
                list.Add(width == 4 ? reader.ReadInt32() : reader.ReadInt64());
            }
            return list;
        }

        public bool read_boolean() {
            if (mWord <= 0) {
                throw new FormatException("sproto: boolean in the data part in tag " + mTag);
            }
            return mWord / 2 - 1 != 0;
        }

        public List<bool> read_boolean_list() {
            SprotoTypeReader reader = data_reader();
            List<bool> list = new List<bool>(mDataLength);
            for (int i = 0; i < mDataLength; i++) {
                list.Add(reader.ReadByte() != 0);
            }
            return list;
        }

        public string read_string() {
            data_reader();
            return Encoding.UTF8.GetString(mBuffer, mDataStart, mDataLength);
        }

        public List<string> read_string_list() {
            SprotoTypeReader reader = data_reader();
            List<string> list = new List<string>();
            while (reader.Remaining > 0) {
                int len = reader.ReadLength();
                list.Add(Encoding.UTF8.GetString(mBuffer, reader.Position, len));
                reader.Skip(len);
            }
            return list;
        }

        public T read_obj<T>() where T : SprotoTypeBase, new() {
            data_reader();
            T obj = new T();
            obj.init(mBuffer, mDataStart, mDataLength);
            return obj;
        }

        public List<T> read_obj_list<T>() where T : SprotoTypeBase, new() {
            SprotoTypeReader reader = data_reader();
            List<T> list = new List<T>();
            while (reader.Remaining > 0) {
                int len = reader.ReadLength();
                T obj = new T();
                obj.init(mBuffer, reader.Position, len);
                list.Add(obj);
                reader.Skip(len);
            }
            return list;
        }

        /// <summary>
        /// A map arrives as a struct array; each element goes under the key that func gives. A
        /// later element with the same key replaces an earlier one.
        /// </summary>
        public Dictionary<TK, TV> read_map<TK, TV>(gen_key_func<TK, TV> func) where TV : SprotoTypeBase, new() {
            Dictionary<TK, TV> map = new Dictionary<TK, TV>();
            foreach (TV obj in read_obj_list<TV>()) {
                map[func(obj)] = obj;
            }
            return map;
        }

        /// <summary>
        /// Skips the current field. read_tag has already stepped over its data, so nothing is
        /// left to do.
        /// </summary>
        public void read_unknow_data() {
        }

        private SprotoTypeReader data_reader() {
            if (mWord != 0) {
                throw new FormatException("sproto: tag " + mTag + " has no data part");
            }
            return new SprotoTypeReader(mBuffer, mDataStart, mDataLength);
        }

        private static int read_word(byte[] data, int start, int index) {
            int at = start + index * 2;
            return data[at] | (data[at + 1] << 8);
        }
    }
}
