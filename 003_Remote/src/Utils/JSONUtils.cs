/*
 * Deep-copies an object through a Json.NET serialize and deserialize round trip; members Json.NET
 * skips are not copied.
 */
using Newtonsoft.Json;

namespace Utils
{
    public static class JSONUtils
    {
        public static T DeepCopy<T>(T source) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
    }
}
