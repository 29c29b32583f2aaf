using System;
using Newtonsoft.Json;

namespace Utils.JSON
{
    /// <summary>
    /// The server sends a number where an object has no data yet: it is read as null.
    /// </summary>
    public class IntToNullConverter<T> : JsonConverter where T : class
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(T);

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            reader.TokenType == JsonToken.Integer ? null : serializer.Deserialize<T>(reader);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
