// 替身：淘宝开放平台 SDK 的客户端（Top.Api.ITopClient / DefaultTopClient），按本项目的调用方写成，
// 把签名后的请求 POST 到网关（本地替身 stubs/TopGateway），把 XML 应答解析到响应对象。
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using Top.Api.Util;

namespace Top.Api
{
    /// <summary>请求：接口方法名和参数</summary>
    public interface ITopRequest<T> where T : TopResponse
    {
        /// <summary>
        /// Requests here have no Validate method, unlike the Taobao SDK's ITopRequest, so required
        /// parameters are not checked before a call is sent.
        /// </summary>
        string GetApiName();
        IDictionary<string, string> GetParameters();
    }

    /// <summary>响应：Body 为网关返回的原始 XML</summary>
    public abstract class TopResponse
    {
        /// <summary>
        /// Only Body is kept here. The Taobao SDK's TopResponse also has ErrCode, ErrMsg,
        /// SubErrCode, SubErrMsg and IsError, so in this stub an error answer from the gateway is
        /// not flagged on the response object.
        /// </summary>
        public string Body { get; set; }
    }

    public interface ITopClient
    {
        T Execute<T>(ITopRequest<T> request) where T : TopResponse, new();
        T Execute<T>(ITopRequest<T> request, string session) where T : TopResponse, new();
    }

    public class DefaultTopClient : ITopClient
    {
        private string m_strServerUrl;
        private string m_strAppKey;
        private string m_strAppSecret;

        public DefaultTopClient(string serverUrl, string appKey, string appSecret)
        {
            // 配置文件 appSettings 的 TopServerUrl 有值时替换调用方给出的网关地址
            string strUrl = ConfigurationManager.AppSettings["TopServerUrl"];
            m_strServerUrl = string.IsNullOrEmpty(strUrl) ? serverUrl : strUrl;
            m_strAppKey = appKey;
            m_strAppSecret = appSecret;
        }

        public T Execute<T>(ITopRequest<T> request) where T : TopResponse, new()
        {
            return Execute(request, null);
        }

        public T Execute<T>(ITopRequest<T> request, string session) where T : TopResponse, new()
        {
            IDictionary<string, string> dict = new Dictionary<string, string>(request.GetParameters());
            dict["method"] = request.GetApiName();
            dict["app_key"] = m_strAppKey;
            dict["timestamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            dict["format"] = "xml";
            dict["v"] = "2.0";
            dict["sign_method"] = "md5";
            if (!string.IsNullOrEmpty(session))
            {
                dict["session"] = session;
            }
            dict["sign"] = TopUtils.SignRequest(dict, m_strAppSecret);

            NameValueCollection form = new NameValueCollection();
            foreach (KeyValuePair<string, string> kv in dict)
            {
                if (kv.Value != null)
                {
                    form.Add(kv.Key, kv.Value);
                }
            }
            string strBody;
            using (WebClient wc = new WebClient())
            {
                strBody = Encoding.UTF8.GetString(wc.UploadValues(m_strServerUrl, "POST", form));
            }

            T rsp = new T();
            rsp.Body = strBody;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strBody);
            Fill(rsp, doc.DocumentElement);
            return rsp;
        }

        /// <summary>按属性名（total_results -> TotalResults）把子元素填入对象，列表属性取其下各元素</summary>
        private static void Fill(object obj, XmlElement elem)
        {
            foreach (PropertyInfo pi in obj.GetType().GetProperties())
            {
                if (pi.Name == "Body")
                {
                    continue;
                }
                XmlElement child = null;
                foreach (XmlNode node in elem.ChildNodes)
                {
                    if (node is XmlElement && ToPascal(node.Name) == pi.Name)
                    {
                        child = (XmlElement)node;
                    }
                }
                Type type = pi.PropertyType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // 列表总是非空对象，没有元素时为空列表
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                    if (child != null)
                    {
                        foreach (XmlNode node in child.ChildNodes)
                        {
                            if (node is XmlElement)
                            {
                                object item = Activator.CreateInstance(type.GetGenericArguments()[0]);
                                Fill(item, (XmlElement)node);
                                list.Add(item);
                            }
                        }
                    }
                    pi.SetValue(obj, list, null);
                }
                else if (child == null || child.InnerText.Length == 0)
                {
                    continue;
                }
                else if (type.IsClass && type != typeof(string))
                {
                    object item = Activator.CreateInstance(type);
                    Fill(item, child);
                    pi.SetValue(obj, item, null);
                }
                else
                {
                    Type t = Nullable.GetUnderlyingType(type) ?? type;
                    pi.SetValue(obj, Convert.ChangeType(child.InnerText, t, CultureInfo.InvariantCulture), null);
                }
            }
        }

        private static string ToPascal(string strName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string part in strName.Split('_'))
            {
                if (part.Length > 0)
                {
                    sb.Append(char.ToUpperInvariant(part[0])).Append(part.Substring(1));
                }
            }
            return sb.ToString();
        }
    }
}
