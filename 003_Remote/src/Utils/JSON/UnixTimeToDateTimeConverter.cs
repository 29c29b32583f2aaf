/*
 * Json.NET converter between DateTime or DateTime? and a count of Unix seconds, used in both
 * directions.
 */
using System;
using Newtonsoft.Json;

namespace Utils.JSON
{
    /// <summary>
    /// Dates travel as seconds since 1970 (UTC) and are read as local times.
    /// </summary>
    public class UnixTimeToDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null can't be unboxed into a plain DateTime, so that target gets
            // default(DateTime), while DateTime? gets null.
            if (reader.TokenType == JsonToken.Null)
                return objectType == typeof(DateTime) ? (object) default(DateTime) : null;
            var seconds = Convert.ToInt64(reader.Value);
            // Example: 3600 becomes one hour after the Unix epoch, expressed in the machine's
            // local time zone.
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(new DateTimeOffset((DateTime) value).ToUnixTimeSeconds());
        }
    }
}
