// Stands for GoogleGson (the Gson binding) over Newtonsoft.Json: maps (java.util maps) to JSON objects and
// back; a JSON object read into a map class becomes a LinkedHashMap, nested objects too.
using System.Linq;
using Java.Util;
using Newtonsoft.Json.Linq;

namespace GoogleGson
{
    public class Gson : Java.Lang.Object
    {
        public string ToJson(Java.Lang.Object src) => ToToken(src).ToString(Newtonsoft.Json.Formatting.None);

        /// <summary>An empty text gives null, as Gson does.</summary>
        public Java.Lang.Object FromJson(string json, Java.Lang.Class classOfT)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            var token = JToken.Parse(json);
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            return (Java.Lang.Object)FromToken(token);
        }

        private static JToken ToToken(object value)
        {
            if (value is AbstractMap map)
            {
                var obj = new JObject();
                foreach (var key in map.KeySet())
                {
                    obj[key.ToString()] = ToToken(map.Get(key));
                }
                return obj;
            }
            return value == null ? JValue.CreateNull() : new JValue(value);
        }

        private static object FromToken(JToken token)
        {
            if (token is JObject obj)
            {
                var map = new LinkedHashMap();
                foreach (var property in obj.Properties())
                {
                    map.Put(property.Name, FromToken(property.Value));
                }
                return map;
            }
            if (token is JArray array)
            {
                return array.Select(FromToken).ToList();
            }
            return ((JValue)token).Type == JTokenType.String ? (object)(string)token : ((JValue)token).Value;
        }
    }
}
