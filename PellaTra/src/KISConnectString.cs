/*
 * Splits a semicolon-separated Key=Value connection string into a case-insensitive dictionary
 * once, in the constructor; the input may be wrapped as ConnectString={...}. Read-only properties
 * then serve fixed keys such as Provider, User ID, Password, Data Source and Initial Catalog. Any
 * parse exception is swallowed, so unparsable input leaves those properties empty while
 * ConnectString still returns the raw text.
 */
using System;
using System.Collections.Generic;

namespace PellaTra
{
    public class KISConnectString
    {
        private string mConnectString = string.Empty;
        /// <summary>
        /// Case-insensitive, so "user id" and "User ID" in the input both satisfy the UserID
        /// lookup; only Parser fills it.
        /// </summary>
        private Dictionary<string, string> mConnectDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public KISConnectString(string connectString)
        {
            mConnectString = connectString;

            // Parser failures are swallowed; any entries stored before the failure remain
            // readable.
            try
            {
                Parser();
            }
            catch
            {
            }
        }

        /// <summary>
        /// ConnectString
        /// </summary>
        public string ConnectString
        {
            get { return mConnectString; }
        }

        /// <summary>
        /// Provider
        /// </summary>
        public string Provider
        {
            get
            {
                string val = string.Empty;
                // Each property returns an empty string, never null, when its key was absent from
                // the input.
                if (mConnectDictionary.ContainsKey("Provider"))
                {
                    val = mConnectDictionary["Provider"];
                }
                return val;
            }
        }

        /// <summary>
        /// DataBase Server User ID
        /// </summary>
        public string UserID
        {
            get
            {
                string val = string.Empty;
                if (mConnectDictionary.ContainsKey("User ID"))
                {
                    val = mConnectDictionary["User ID"];
                }
                return val;
            }
        }

        /// <summary>
        /// DataBase Server Password
        /// </summary>
        public string Password
        {
            get
            {
                string val = string.Empty;
                if (mConnectDictionary.ContainsKey("Password"))
                {
                    val = mConnectDictionary["Password"];
                }
                return val;
            }
        }

        /// <summary>
        /// DataBase Server IP 和 Port.
        /// IP、Port 为逗号分隔
        /// </summary>
        public string DataSource
        {
            get
            {
                string val = string.Empty;
                if (mConnectDictionary.ContainsKey("Data Source"))
                {
                    val = mConnectDictionary["Data Source"];
                }
                return val;
            }
        }

        /// <summary>
        /// DataBase Server 名称
        /// </summary>
        public string InitialCatalog
        {
            get
            {
                string val = string.Empty;
                if (mConnectDictionary.ContainsKey("Initial Catalog"))
                {
                    val = mConnectDictionary["Initial Catalog"];
                }
                return val;
            }
        }

        /// <summary>
        /// 解析
        /// </summary>
        private void Parser()
        {
            if (string.IsNullOrEmpty(mConnectString))
            {
                return;
            }
            // Removes the wrapper by deleting the prefix and every closing brace anywhere in the
            // text, e.g. ConnectString={Data Source=srv,1433;User ID=u} becomes Data
            // Source=srv,1433;User ID=u.
            string target = mConnectString.Replace("ConnectString={", "").Replace("}", "");
            string[] properties = target.Split(';');

            foreach (string oneProp in properties)
            {
                if (string.IsNullOrEmpty(oneProp))
                {
                    continue;
                }

                // Splits at the first '=' only, so Password=a=b stores a=b; parts without '=' and
                // empty parts from trailing semicolons are skipped.
                int sp = oneProp.IndexOf("=");
                if (sp < 0)
                {
                    continue;
                }
                string key = oneProp.Substring(0, sp).Trim();
                string val = oneProp.Substring(sp + 1);
                // Keys are trimmed but values keep their spaces; a repeated key overwrites the
                // earlier value instead of throwing.
                mConnectDictionary[key] = val;
            }
        }
    }
}
