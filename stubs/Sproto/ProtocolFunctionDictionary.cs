// Stands in for the sproto C# runtime: the table from protocol tags to their message types.
using System;
using System.Collections.Generic;

namespace Sproto {
    /// <summary>
    /// For each protocol tag, the protocol's class and the request and response types that its
    /// messages decode into. A dispatcher decodes the Package header, then hands the tag and the
    /// rest of the buffer to GenRequest or GenResponse.
    /// </summary>
    public class ProtocolFunctionDictionary {
        private class MetaInfo {
            public Type ProtocolType;
            public Type RequestType;
            public Type ResponseType;
            public Func<SprotoTypeBase> Request;
            public Func<SprotoTypeBase> Response;
        }

        private readonly Dictionary<int, MetaInfo> mMetas = new Dictionary<int, MetaInfo>();
        private readonly Dictionary<Type, int> mTags = new Dictionary<Type, int>();

        public void SetProtocol<T>(int tag) {
            MetaInfo meta = GetOrAdd(tag);
            meta.ProtocolType = typeof(T);
            mTags[typeof(T)] = tag;
        }

        public void SetRequest<T>(int tag) where T : SprotoTypeBase, new() {
            MetaInfo meta = GetOrAdd(tag);
            meta.RequestType = typeof(T);
            meta.Request = () => new T();
            mTags[typeof(T)] = tag;
        }

        public void SetResponse<T>(int tag) where T : SprotoTypeBase, new() {
            MetaInfo meta = GetOrAdd(tag);
            meta.ResponseType = typeof(T);
            meta.Response = () => new T();
            mTags[typeof(T)] = tag;
        }

        public bool Contains(int tag) {
            return mMetas.ContainsKey(tag);
        }

        /// <summary>The protocol class registered under tag, or null.</summary>
        public Type TypeOf(int tag) {
            MetaInfo meta;
            return mMetas.TryGetValue(tag, out meta) ? meta.ProtocolType : null;
        }

        public Type RequestType(int tag) {
            MetaInfo meta;
            return mMetas.TryGetValue(tag, out meta) ? meta.RequestType : null;
        }

        public Type ResponseType(int tag) {
            MetaInfo meta;
            return mMetas.TryGetValue(tag, out meta) ? meta.ResponseType : null;
        }

        /// <summary>
        /// The tag of a protocol class or of its request or response type; -1 when not registered.
        /// </summary>
        public int Tag(Type type) {
            int tag;
            return type != null && mTags.TryGetValue(type, out tag) ? tag : -1;
        }

        /// <summary>
        /// Decodes the request of protocol tag from buffer at offset. Null when the protocol has
        /// no request type.
        /// </summary>
        public SprotoTypeBase GenRequest(int tag, byte[] buffer, int offset = 0) {
            MetaInfo meta;
            if (!mMetas.TryGetValue(tag, out meta) || meta.Request == null) {
                return null;
            }
            return Gen(meta.Request, buffer, offset);
        }

        /// <summary>
        /// Decodes the response of protocol tag from buffer at offset. Null when the protocol has
        /// no response type.
        /// </summary>
        public SprotoTypeBase GenResponse(int tag, byte[] buffer, int offset = 0) {
            MetaInfo meta;
            if (!mMetas.TryGetValue(tag, out meta) || meta.Response == null) {
                return null;
            }
            return Gen(meta.Response, buffer, offset);
        }

        private static SprotoTypeBase Gen(Func<SprotoTypeBase> create, byte[] buffer, int offset) {
            SprotoTypeBase obj = create();
            obj.init(buffer, offset);
            return obj;
        }

        private MetaInfo GetOrAdd(int tag) {
            MetaInfo meta;
            if (!mMetas.TryGetValue(tag, out meta)) {
                meta = new MetaInfo();
                mMetas.Add(tag, meta);
            }
            return meta;
        }
    }
}
