// Stand-in for the Order100 SDK client (Kingdee.Order100.SDK): DefaultKisClient posts a signed
// request to {base}rest and reads the JSON answer (snake_case keys) into the response type;
// an answer holding "error_response" gives IsError = true.
using System;
using System.Collections.Generic;
using Kingdee.Order100.SDK.Unit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Kingdee.Order100.SDK
{
    public interface IKisRequest<T> where T : KisResponse
    {
        string GetApiName();
        IDictionary<string, string> GetParameters();
    }

    public abstract class KisResponse
    {
        public bool IsError { get; set; }
    }

    public interface IKisClient
    {
        T Execute<T>(IKisRequest<T> request, string accessToken, string netShopId) where T : KisResponse;
    }

    public class DefaultKisClient : IKisClient
    {
        private static readonly JsonSerializer mSerializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
        });
        private string mServerUrl;
        private string mAppKey;
        private string mAppSecret;

        public DefaultKisClient(string serverUrl, string appKey, string appSecret)
        {
            mServerUrl = serverUrl;
            mAppKey = appKey;
            mAppSecret = appSecret;
        }

        public T Execute<T>(IKisRequest<T> request, string accessToken, string netShopId) where T : KisResponse
        {
            Dictionary<string, string> p = new Dictionary<string, string>(request.GetParameters());
            p.Add("method", request.GetApiName());
            p.Add("app_key", mAppKey);
            p.Add("v", "1.0");
            p.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            p.Add("access_token", accessToken);
            p.Add("shop_id", netShopId);
            p.Add("sign", KisUnits.SignOrder100Request(p, mAppSecret, true));
            JObject answer = JObject.Parse(WebUtils.DoPost(mServerUrl, p));
            if (answer["error_response"] != null)
            {
                T error = (T)Activator.CreateInstance(typeof(T));
                error.IsError = true;
                return error;
            }
            return answer.ToObject<T>(mSerializer);
        }
    }
}
