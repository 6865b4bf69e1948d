// 替身：淘宝开放平台 SDK 的 Top.Api.Util 命名空间（UpdateWebToERP 引用它）；这里只放请求签名
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Top.Api.Util
{
    /// <summary>
    /// Only MD5 signing is produced here; the Taobao SDK's signing helper also takes a sign method
    /// and supports HMAC.
    /// </summary>
    public static class TopUtils
    {
        /// <summary>签名：MD5(secret + 按参数名排序的 名值 串联 + secret)，大写十六进制；本地网关按同一规则校验</summary>
        public static string SignRequest(IDictionary<string, string> parameters, string secret)
        {
            SortedDictionary<string, string> sorted = new SortedDictionary<string, string>(System.StringComparer.Ordinal);
            foreach (KeyValuePair<string, string> kv in parameters)
            {
                if (kv.Key != "sign" && !string.IsNullOrEmpty(kv.Value))
                {
                    sorted[kv.Key] = kv.Value;
                }
            }
            StringBuilder sb = new StringBuilder(secret);
            foreach (KeyValuePair<string, string> kv in sorted)
            {
                sb.Append(kv.Key).Append(kv.Value);
            }
            sb.Append(secret);
            byte[] bytes;
            using (MD5 md5 = MD5.Create())
            {
                bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            }
            StringBuilder hex = new StringBuilder();
            foreach (byte b in bytes)
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }
    }
}
