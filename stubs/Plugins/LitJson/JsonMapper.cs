// Stand-in for LitJson's JsonMapper: parses JSON text into JsonData, through System.Text.Json.
using System;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        // Reads the first JSON value of the text and ignores whatever follows it (Encryption.rankJson
        // passes text with a trailing ']'). Numbers without a fraction or exponent are ints (longs when
        // too big for an int, doubles beyond that); others are doubles. A JSON null is a null JsonData.
        public static JsonData ToObject(string json)
        {
            if (json == null)
                throw new ArgumentNullException("json");
            byte[] utf8 = Encoding.UTF8.GetBytes(json);
            Utf8JsonReader reader = new Utf8JsonReader(utf8, new JsonReaderOptions { CommentHandling = JsonCommentHandling.Skip });
            if (!reader.Read())
                throw new JsonException("No JSON value in the text");
            using (JsonDocument document = JsonDocument.ParseValue(ref reader))
            {
                return Convert(document.RootElement);
            }
        }

        private static JsonData Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = JsonData.NewObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                        obj[property.Name] = Convert(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonData array = JsonData.NewArray();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.Add(Convert(item));
                    return array;
                case JsonValueKind.String:
                    return new JsonData(element.GetString());
                case JsonValueKind.Number:
                    string raw = element.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                    {
                        int i;
                        if (element.TryGetInt32(out i))
                            return new JsonData(i);
                        long l;
                        if (element.TryGetInt64(out l))
                            return new JsonData(l);
                    }
                    return new JsonData(element.GetDouble());
                case JsonValueKind.True:
                    return new JsonData(true);
                case JsonValueKind.False:
                    return new JsonData(false);
                default:
                    return null;
            }
        }
    }
}
