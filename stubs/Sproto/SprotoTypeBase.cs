// Stands in for the sproto C# runtime: the base class of every generated message.
namespace Sproto {
    /// <summary>
    /// A generated message: presence flags, a serializer and a deserializer. The subclass's
    /// decode reads fields through deserialize and its encode writes them through serialize.
    /// </summary>
    public abstract class SprotoTypeBase {
        protected SprotoTypeFieldOP has_field;
        protected SprotoTypeSerialize serialize;
        protected SprotoTypeDeserialize deserialize;

        public SprotoTypeBase(int max_field_count) {
            has_field = new SprotoTypeFieldOP(max_field_count);
            serialize = new SprotoTypeSerialize(max_field_count);
            deserialize = new SprotoTypeDeserialize();
        }

        /// <summary>
        /// Prepares to read buffer from its start. The subclass constructor then calls decode.
        /// </summary>
        public SprotoTypeBase(int max_field_count, byte[] buffer) : this(max_field_count) {
            deserialize.init(buffer);
        }

        /// <summary>
        /// Decodes the message that starts at offset and returns its size in bytes, so that a
        /// second message that follows it in the same buffer starts at offset plus that size.
        /// Fields set before are cleared first.
        /// </summary>
        public long init(byte[] data, int offset = 0) {
            clear();
            deserialize.init(data, offset);
            decode();
            return deserialize.size;
        }

        internal long init(byte[] data, int offset, int length) {
            clear();
            deserialize.init(data, offset, length);
            decode();
            return deserialize.size;
        }

        public void clear() {
            has_field.clear_field();
            deserialize.clear();
        }

        /// <summary>The message's bytes, exactly.</summary>
        public byte[] encode() {
            SprotoStream stream = new SprotoStream();
            int size = encode(stream);
            byte[] bytes = new byte[size];
            System.Array.Copy(stream.Buffer, 0, bytes, 0, size);
            return bytes;
        }

        public abstract int encode(SprotoStream stream);

        protected abstract void decode();
    }
}
