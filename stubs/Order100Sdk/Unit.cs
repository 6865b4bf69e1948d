// Stand-in for the Order100 SDK helpers (Kingdee.Order100.SDK.Unit): request signing and HTTP.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Kingdee.Order100.SDK.Unit
{
    public static class KisUnits
    {
        /// <summary>
        /// MD5 (upper-case hex) of secret + the name/value pairs sorted by name (+ secret again when
        /// secretBothEnds); the Order100 stand-in server checks the same.
        /// </summary>
        public static string SignOrder100Request(IDictionary<string, string> parameters, string secret, bool secretBothEnds)
        {
            StringBuilder query = new StringBuilder(secret);
            foreach (KeyValuePair<string, string> p in parameters.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                query.Append(p.Key).Append(p.Value);
            }
            if (secretBothEnds)
            {
                query.Append(secret);
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(query.ToString()));
                return BitConverter.ToString(bytes).Replace("-", "");
            }
        }
    }

    public static class WebUtils
    {
        /// <summary>
        /// Form POST; the answer body as text (an HTTP error status throws WebException).
        /// </summary>
        public static string DoPost(string url, IDictionary<string, string> parameters)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (KeyValuePair<string, string> p in parameters)
            {
                form.Add(p.Key, p.Value);
            }
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadValues(url, "POST", form));
            }
        }

        public static string BuildGetUrl(string url, IDictionary<string, string> parameters)
        {
            return url + "?" + string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
        }
    }
}
