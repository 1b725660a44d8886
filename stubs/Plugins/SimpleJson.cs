// Stand-in for the SimpleJson library (not served by any registry); the JSON work is handed on to
// System.Text.Json. Public fields are read and written; a field typed object becomes a JsonObject.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SimpleJson {
    public class JsonObject : Dictionary<string, object> {
        public override string ToString() {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson {
        private static readonly JsonSerializerOptions FOptions = new JsonSerializerOptions {
            IncludeFields = true,
            Converters = { new TObject_Converter() },
        };

        public static string SerializeObject(object json) {
            return json == null ? "null" : JsonSerializer.Serialize(json, json.GetType(), FOptions);
        }
        public static T DeserializeObject<T>(string json) {
            return JsonSerializer.Deserialize<T>(json, FOptions);
        }

        // object: JsonObject, List<object>, string, long, double, bool or null.
        private class TObject_Converter : JsonConverter<object> {
            public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                switch (reader.TokenType) {
                    case JsonTokenType.StartObject:
                        JsonObject vo = new JsonObject();
                        while (reader.Read() && reader.TokenType != JsonTokenType.EndObject) {
                            string voKey = reader.GetString();
                            reader.Read();
                            vo[voKey] = Read(ref reader, typeToConvert, options);
                        }
                        return vo;
                    case JsonTokenType.StartArray:
                        List<object> rs = new List<object>();
                        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray) rs.Add(Read(ref reader, typeToConvert, options));
                        return rs;
                    case JsonTokenType.String:
                        return reader.GetString();
                    case JsonTokenType.Number:
                        return reader.TryGetInt64(out long voLong) ? voLong : reader.GetDouble();
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        return reader.GetBoolean();
                    default:
                        return null;
                }
            }
            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options) {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }
    }
}
