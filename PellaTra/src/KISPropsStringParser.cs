/*
 * Parses a semicolon-separated Name=Value property string once, in the constructor, storing each
 * pair in a case-sensitive dictionary. A value is either plain text ending at ';' or a braced
 * block {...} ending at '};'. When a ConnectString entry is found, its braced content is rewrapped
 * as ConnectString={...} and handed to KISConnectString, whose parsed fields are then reachable
 * through the KISConnectString property. The other properties each read one fixed key and fall
 * back to an empty string. A parse exception is swallowed, leaving earlier pairs readable and the
 * connection object null.
 */
using System;
using System.Collections.Generic;

namespace PellaTra
{
    public class KISPropsStringParser
    {
        private string mPropsString = string.Empty;
        /// <summary>
        /// Uses the default case-sensitive comparer, unlike KISConnectString, so keys must match
        /// exactly, e.g. SetupType reads Setuptype.
        /// </summary>
        private Dictionary<string, string> mPropDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Stays null unless parsing finished and produced a ConnectString entry.
        /// </summary>
        private KISConnectString mKISConnectString = null;

        public KISPropsStringParser(string propsString)
        {
            mPropsString = propsString;
            try
            {
                Parser();
                // Runs only if Parser returned normally; an exception from it skips this step, so
                // the connection object remains null.
                if (mPropDictionary.ContainsKey("ConnectString"))
                {
                    // KISConnectString expects the ConnectString={ } wrapper and strips it itself,
                    // so the braces that Parser removed are put back here; {{ and }} are escaped
                    // literal braces in string.Format.
                    mKISConnectString = new KISConnectString(string.Format("ConnectString={{{0}}}", mPropDictionary["ConnectString"]));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        public string PropsString
        {
            // Returns the raw input as given, even if parsing failed.
            get { return mPropsString; }
        }

        /// <summary>
        /// 获取链接字符串对象
        /// </summary>
        public KISConnectString KISConnectString
        {
            // Null when no ConnectString key was parsed or when parsing threw.
            get { return mKISConnectString; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("UserName"))
                {
                    val = mPropDictionary["UserName"];
                }
                return val;
            }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("UserID"))
                {
                    val = mPropDictionary["UserID"];
                }
                return val;
            }
        }

        /// <summary>
        /// DBMS Name
        /// </summary>
        public string DBMSName
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("DBMS Name"))
                {
                    val = mPropDictionary["DBMS Name"];
                }
                return val;
            }
        }

        /// <summary>
        /// DBMS Version
        /// </summary>
        public string DBMSVersion
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("DBMS Version"))
                {
                    val = mPropDictionary["DBMS Version"];
                }
                return val;
            }
        }

        /// <summary>
        /// 账套ID
        /// </summary>
        public string SubID
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("SubID"))
                {
                    val = mPropDictionary["SubID"];
                }
                return val;
            }
        }

        /// <summary>
        /// 账套类型
        /// </summary>
        public string AcctType
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("AcctType"))
                {
                    val = mPropDictionary["AcctType"];
                }
                return val;
            }
        }

        /// <summary>
        /// 安装类型
        /// </summary>
        public string SetupType
        {
            get
            {
                string val = string.Empty;
                // The key is spelled Setuptype with a lowercase t and is matched case-sensitively.
                if (mPropDictionary.ContainsKey("Setuptype"))
                {
                    val = mPropDictionary["Setuptype"];
                }
                return val;
            }
        }

        /// <summary>
        /// 语言区域
        /// </summary>
        public string Language
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("Language"))
                {
                    val = mPropDictionary["Language"];
                }
                return val;
            }
        }

        /// <summary>
        /// IP
        /// </summary>
        public string IP
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("IP"))
                {
                    val = mPropDictionary["IP"];
                }
                return val;
            }
        }

        /// <summary>
        /// 机器名称
        /// </summary>
        public string MachineName
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("MachineName"))
                {
                    val = mPropDictionary["MachineName"];
                }
                return val;
            }
        }

        /// <summary>
        /// 机器码
        /// </summary>
        public string UUID
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("UUID"))
                {
                    val = mPropDictionary["UUID"];
                }
                return val;
            }
        }

        /// <summary>
        /// 软件编码
        /// </summary>
        public string SoftwareCode
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("SoftwareCode"))
                {
                    val = mPropDictionary["SoftwareCode"];
                }
                return val;
            }
        }

        /// <summary>
        /// 软件序列号
        /// </summary>
        public string SoftwareNumber
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("SoftwareNumber"))
                {
                    val = mPropDictionary["SoftwareNumber"];
                }
                return val;
            }
        }

        /// <summary>
        /// OpenNetShopWeb
        /// </summary>
        public string OpenNetShopWeb
        {
            get
            {
                string val = string.Empty;
                if (mPropDictionary.ContainsKey("OpenNetShopWeb"))
                {
                    val = mPropDictionary["OpenNetShopWeb"];
                }
                return val;
            }
        }


        /// <summary>
        /// 解析
        /// </summary>
        private void Parser()
        {
            // Null or empty input leaves the dictionary empty, so every property returns an empty
            // string.
            if (string.IsNullOrEmpty(mPropsString))
            {
                return;
            }
            string tempProperties = mPropsString;

            // Each pass cuts the consumed Name=Value part off tempProperties, so the next pass
            // starts at the next name; the loop stops once no '=' remains or the text is empty.
            int pos = tempProperties.IndexOf("=");
            int pos2 = 0;
            string key = "";
            string val = "";
            while (pos >= 0 && !string.IsNullOrEmpty(tempProperties))
            {
                // The name is everything before the first '=' and is not trimmed, so spaces around
                // it become part of the key.
                key = tempProperties.Substring(0, pos);
                tempProperties = tempProperties.Substring(pos + 1); //去掉“名=”

                if (tempProperties.StartsWith("{"))
                {
                    //"值部"是C#结构的，格式是: {....};
                    pos2 = tempProperties.IndexOf("};");
                    // Only '};' ends a braced value, so it may contain ';' and '='. E.g.
                    // ConnectString={Data Source=srv,1433;User ID=u};SubID=001 yields Data
                    // Source=srv,1433;User ID=u and leaves SubID=001. If '};' is absent, IndexOf
                    // gives -1 and Substring throws, which the constructor swallows.
                    val = tempProperties.Substring(1, pos2 - 1);
                    tempProperties = tempProperties.Substring(pos2 + 2); //去掉"值部;"   
                }
                else
                {
                    //"值部"是VC结构的，格式是: ....;
                    pos2 = tempProperties.IndexOf(";");
                    if (pos2 >= 0)
                    {
                        val = tempProperties.Substring(0, pos2);
                        tempProperties = tempProperties.Substring(pos2 + 1); //去掉"值部;"
                    }
                    else
                    {
                        // The last plain value may omit its trailing ';'; the remainder is taken
                        // whole and the loop ends, e.g. SubID=001 gives 001.
                        val = tempProperties;
                        tempProperties = string.Empty; //去掉"值部"
                    }
                }
                // Add throws on a repeated name, which ends the parse with the earlier pairs kept
                // and no connection object built.
                mPropDictionary.Add(key, val);
                pos = tempProperties.IndexOf("=");
            }
        }
    }
}
