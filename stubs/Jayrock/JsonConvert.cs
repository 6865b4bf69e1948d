// Stand-in for the Jayrock JSON library (Jayrock.Json.Conversion.JsonConvert.Import),
// handed on to Newtonsoft.Json: a JSON object comes back as an IDictionary.
using System.Collections;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        public static object Import(string text)
        {
            JToken token = JToken.Parse(text);
            JObject obj = token as JObject;
            if (obj == null)
            {
                return token.ToObject<object>();
            }
            Hashtable result = new Hashtable();
            foreach (JProperty p in obj.Properties())
            {
                result[p.Name] = p.Value.ToObject<object>();
            }
            return result;
        }
    }
}
