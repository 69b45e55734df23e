// Stands in for the sproto C# runtime: the growable byte buffer that messages are encoded into.
using System;
using System.IO;

namespace Sproto {
    /// <summary>
    /// A byte buffer that grows as it is written. Position is where the next write lands; Buffer
    /// is the backing array, which may be longer than what was written.
    /// </summary>
    public class SprotoStream {
        private byte[] mBuffer;
        private int mPosition;

        public SprotoStream() : this(128) {
        }

        public SprotoStream(int capacity) {
            mBuffer = new byte[Math.Max(capacity, 16)];
            mPosition = 0;
        }

        public byte[] Buffer {
            get {
                return mBuffer;
            }
        }

        public int Position {
            get {
                return mPosition;
            }
            set {
                Seek(value, SeekOrigin.Begin);
            }
        }

        public int Seek(int offset, SeekOrigin origin) {
            int target;
            switch (origin) {
            case SeekOrigin.Begin:
                target = offset;
                break;
            case SeekOrigin.Current:
                target = mPosition + offset;
                break;
            default:
                throw new NotSupportedException("SprotoStream has no end to seek from");
            }
            if (target < 0) {
                throw new ArgumentOutOfRangeException("offset");
            }
            EnsureCapacity(target);
            mPosition = target;
            return mPosition;
        }

        public void WriteByte(byte value) {
            EnsureCapacity(mPosition + 1);
            mBuffer[mPosition++] = value;
        }

        public void Write(byte[] data, int offset, int count) {
            if (count <= 0) {
                return;
            }
            EnsureCapacity(mPosition + count);
            Array.Copy(data, offset, mBuffer, mPosition, count);
            mPosition += count;
        }

        public void Write(byte[] data) {
            Write(data, 0, data.Length);
        }

        private void EnsureCapacity(int size) {
            if (size <= mBuffer.Length) {
                return;
            }
            int capacity = mBuffer.Length;
            while (capacity < size) {
                capacity *= 2;
            }
            Array.Resize(ref mBuffer, capacity);
        }
    }
}
