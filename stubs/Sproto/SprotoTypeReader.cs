// Stands in for the sproto C# runtime: a bounded little-endian reader over a byte array.
using System;

namespace Sproto {
    /// <summary>
    /// Reads little-endian values from a window of a byte array. Reading past the window throws,
    /// so a truncated message fails instead of reading its neighbour's bytes.
    /// </summary>
    public class SprotoTypeReader {
        private byte[] mBuffer;
        private int mBegin;
        private int mEnd;
        private int mPosition;

        public SprotoTypeReader(byte[] buffer, int offset, int size) {
            Init(buffer, offset, size);
        }

        public void Init(byte[] buffer, int offset, int size) {
            if (buffer == null) {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0 || size < 0 || offset + size > buffer.Length) {
                throw new ArgumentOutOfRangeException("offset");
            }
            mBuffer = buffer;
            mBegin = offset;
            mEnd = offset + size;
            mPosition = offset;
        }

        public byte[] Buffer {
            get {
                return mBuffer;
            }
        }

        /// <summary>Absolute position in Buffer.</summary>
        public int Position {
            get {
                return mPosition;
            }
        }

        /// <summary>Bytes read since the start of the window.</summary>
        public int Offset {
            get {
                return mPosition - mBegin;
            }
        }

        public int Remaining {
            get {
                return mEnd - mPosition;
            }
        }

        public void Seek(int position) {
            if (position < mBegin || position > mEnd) {
                throw new ArgumentOutOfRangeException("position");
            }
            mPosition = position;
        }

        public void Skip(int count) {
            Require(count);
            mPosition += count;
        }

        public byte ReadByte() {
            Require(1);
            return mBuffer[mPosition++];
        }

        public int ReadUInt16() {
            Require(2);
            int v = mBuffer[mPosition] | (mBuffer[mPosition + 1] << 8);
            mPosition += 2;
            return v;
        }

        public int ReadInt32() {
            Require(4);
            int v = mBuffer[mPosition]
                | (mBuffer[mPosition + 1] << 8)
                | (mBuffer[mPosition + 2] << 16)
                | (mBuffer[mPosition + 3] << 24);
            mPosition += 4;
            return v;
        }

        public long ReadInt64() {
            long low = (uint)ReadInt32();
            long high = (uint)ReadInt32();
            return low | (high << 32);
        }

        /// <summary>A 32-bit length that must fit in what is left of the window.</summary>
        public int ReadLength() {
            uint len = (uint)ReadInt32();
            if (len > (uint)Remaining) {
                throw new FormatException("sproto: length " + len + " runs past the end of the message");
            }
            return (int)len;
        }

        private void Require(int count) {
            if (count < 0 || mPosition + count > mEnd) {
                throw new FormatException("sproto: message is truncated");
            }
        }
    }
}
