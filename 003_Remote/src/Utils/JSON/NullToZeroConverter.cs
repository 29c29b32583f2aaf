/*
 * Json.NET converter for float that reads a JSON null as 0 and passes any other token's value
 * through Convert.ToSingle; writing is not supported.
 */
using System;
using Newtonsoft.Json;

namespace Utils.JSON
{
    public class NullToZeroConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(float);

        /// <summary>
        /// With CanWrite false, Json.NET writes floats its own way and never routes them to
        /// WriteJson.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            reader.TokenType == JsonToken.Null ? 0f : Convert.ToSingle(reader.Value);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
