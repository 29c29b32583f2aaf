// ApiWebKit stand-in (replaces hg.LitJson): custom importers and the JSON reading of fields mapped without a converter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace hg.LitJson
{
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonPropertyAttribute : Attribute
    {
        public JsonPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class JsonMapper
    {
        private static readonly Dictionary<(Type Json, Type Value), Func<object, object>> Importers =
            new Dictionary<(Type Json, Type Value), Func<object, object>>();

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            Importers[(typeof(TJson), typeof(TValue))] = input => importer((TJson)input);
        }

        public static object ToObject(string json, Type type)
        {
            return string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject(json, type, new ImporterConverter());
        }

        private class ImporterConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType)
            {
                return Importers.Keys.Any(k => k.Value == objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token is JValue { Value: IConvertible raw })
                {
                    foreach (var importer in Importers.Where(i => i.Key.Value == objectType))
                    {
                        try
                        {
                            return importer.Value(Convert.ChangeType(raw, importer.Key.Json, CultureInfo.InvariantCulture));
                        }
                        catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                        {
                        }
                    }
                }
                return token.ToObject(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
