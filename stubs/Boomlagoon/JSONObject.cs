// Stands in for Boomlagoon.JSON's JSONObject: a JSON object parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
                return null;

            try
            {
                using (JsonDocument document = JsonDocument.Parse(jsonString))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                        return null;

                    JSONObject result = new JSONObject();
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                        result.values[property.Name] = property.Value.Clone();
                    return result;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string GetString(string key)
        {
            JsonElement value;
            if (!values.TryGetValue(key, out value))
                return string.Empty;

            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Null:
                    return string.Empty;
                default:
                    // Numbers, booleans, objects and arrays give their raw JSON text in this stub,
                    // while Boomlagoon's GetString returns only a value's string, which such
                    // values lack.
                    return value.GetRawText();
            }
        }
    }
}
