// Stand-in for UnityEngine's Shader: a named shader; Find always answers with one of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> msShaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            name = name ?? "";
            Shader s;
            if (!msShaders.TryGetValue(name, out s))
            {
                s = new Shader { mName = name };
                msShaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
    }
}
