// Stand-in for UnityEngine's JsonUtility: public fields of plain classes to and from JSON text.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Also writes public properties and skips private [SerializeField] fields, unlike Unity's
        /// JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions msOptions = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, msOptions);
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), msOptions);
        }
    }
}
