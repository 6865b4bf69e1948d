/*
 * Converts values between entity objects, DataTable cells, XML elements or loose objects and typed
 * nullable values, and builds SqlParameter arrays from an entity's public properties by
 * reflection. The NullColumn families handle missing or bad input differently. DataTable readers
 * return null for a missing column or empty cell and throw on unreadable text. XML readers return
 * null for a missing element but 0 or the current time for unparsable text. Object readers mostly
 * return 0 or the current time. The class also holds Base64 helpers on the default encoding,
 * bill-number padding, the gateway address, and a wait that polls asynchronous results under a
 * named system mutex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Reflection;
using System.Xml.XPath;
using System.Threading;

namespace KingDee.K3Common
{
    public class Parser
    {
        /// <summary>
        /// 根据实体对象转换为参数类型的数组
        /// </summary>
        public SqlParameter[] ConvertToParams(object obj)
        {
            // Passes an explicit null array, so the overload below appends no extra parameters.
            return ConvertToParams(obj, (SqlParameter[])null);
        }
        /// <summary>
        /// 根据实体对象转换为参数类型的数组
        /// </summary>
        public SqlParameter[] ConvertToParams(object obj, params SqlParameter[] commandParameters)
        {
            // A SortedDictionary orders the parameters by property name under the default string
            // comparer, not by declaration order. Two properties reported with the same name would
            // make Add throw.
            IDictionary<string, object> idic = new SortedDictionary<string, object>();

            PropertyInfo[] pis = obj.GetType().GetProperties();
            string strName;
            string strValue;
            foreach (PropertyInfo pi in pis)
            {
                strName = pi.Name;
                // Any property named ID, in any letter case, is left out of the parameters.
                if (strName.Equals("ID", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // Every value is turned into text and parsed back. A null nullable becomes "" and
                // then DBNull. Formatting and parsing both use the current culture, so a double
                // survives the round trip on the same thread.
                strValue = Convert.ToString(pi.GetValue(obj, null));
                if (pi.PropertyType == typeof(int?) || pi.PropertyType == typeof(int))
                {
                    if (string.IsNullOrEmpty(strValue))
                    {
                        idic.Add(strName, DBNull.Value);
                    }
                    else {
                        idic.Add(strName, int.Parse(strValue));
                    }

                }
                else if (pi.PropertyType == typeof(long?) || pi.PropertyType == typeof(long))
                {
                    if (string.IsNullOrEmpty(strValue))
                    {
                        idic.Add(strName, DBNull.Value);
                    }
                    else {
                        idic.Add(strName, long.Parse(strValue));
                    }
                }
                else if (pi.PropertyType == typeof(double?) || pi.PropertyType == typeof(double))
                {
                    if (string.IsNullOrEmpty(strValue))
                    {
                        idic.Add(strName, DBNull.Value);
                    }
                    else {
                        idic.Add(strName, double.Parse(strValue));
                    }
                }
                else if (pi.PropertyType == typeof(DateTime?) || pi.PropertyType == typeof(DateTime))
                {
                    if (string.IsNullOrEmpty(strValue))
                    {
                        idic.Add(strName, DBNull.Value);
                    }
                    else
                    {
                        // Dates stay as their formatted text. The property name then decides below
                        // whether the parameter is typed DateTime or left as a plain string.
                        idic.Add(strName, strValue);
                    }
                }
                else if (pi.PropertyType == typeof(bool?) || pi.PropertyType == typeof(bool))
                {
                    if (string.IsNullOrEmpty(strValue))
                    {
                        idic.Add(strName, DBNull.Value);
                    }
                    else {
                        idic.Add(strName, bool.Parse(strValue));
                    }
                }
                else {
                    // Strings and all other types are stored as text. A null string becomes ""
                    // rather than DBNull because Convert.ToString turns null into an empty string.
                    idic.Add(strName, strValue);
                }

            }

            // Property parameters fill the array first and caller-supplied ones follow. For
            // example, 6 properties and 2 extras give 8 slots.
            SqlParameter[] parms = new SqlParameter[idic.Count + (commandParameters != null ? commandParameters.Length : 0)];
            int i = 0;
            foreach (var item in idic)
            {
                // The SQL type comes from case-sensitive substrings of the property name, checked
                // in this order: money names, then time names, then desc. For example, "total_fee"
                // becomes @totalfee as Money, "pay_time" becomes @paytime as DateTime, and
                // "price_time" counts as Money because the money check runs first.
                if (item.Key.Contains("price") || item.Key.Contains("_fee") || item.Key.Contains("payment"))
                {
                    // Underscores are removed from the name, so the SQL text must name its
                    // parameters without them.
                    parms[i] = new SqlParameter("@" + item.Key.Replace("_", ""), SqlDbType.Money);
                    parms[i].Value = item.Value;
                }
                else if (item.Key.Contains("time") || item.Key.Contains("modified"))
                {
                    parms[i] = new SqlParameter("@" + item.Key.Replace("_", ""), SqlDbType.DateTime);
                    parms[i].Value = item.Value;
                }
                else if (item.Key.Contains("desc"))
                {
                    parms[i] = new SqlParameter("@" + item.Key.Replace("_", ""), SqlDbType.NText);
                    parms[i].Value = item.Value;
                }
                else {
                    // Names that match none of the substrings get a SQL type inferred from the
                    // value's runtime type.
                    parms[i] = new SqlParameter("@" + item.Key.Replace("_", ""), item.Value);
                }
                i++;
            }
            // Extra parameters are appended as given, with no check for names that clash with the
            // generated ones.
            if (commandParameters != null)
            {
                foreach (SqlParameter parm in commandParameters)
                {
                    parms[i] = parm;
                    i++;
                }
            }
            return parms;
        }
        /// <summary>
        /// 字符串转base64格式
        /// </summary>
        public string StringToBase64(string str)
        {
            // Encoding.Default depends on the machine's code page on .NET Framework.
            // Base64ToString reproduces the text only under the same encoding, and characters the
            // code page lacks do not survive.
            return Convert.ToBase64String(Encoding.Default.GetBytes(str));

        }
        /// <summary>
        /// base64格式转字符串
        /// </summary>
        public string Base64ToString(string str)
        {
            // Throws FormatException when the input is not valid Base64.
            return Encoding.Default.GetString(Convert.FromBase64String(str));
        }

        #region DataTable格式化
        /// <summary>
        /// 将DataTable的string空字段转换为空字符替换DBNull
        /// </summary>
        public string NullColumnString(DataTable dt, int row, string columnName)
        {
            // A missing column yields "", and so does a DBNull cell because DBNull.ToString
            // returns an empty string. A row index out of range throws.
            if (dt.Columns[columnName] == null)
            {
                return "";
            }
            else {
                return dt.Rows[row][columnName].ToString();
            }
        }
        /// <summary>
        ///  将DataTable的int空字段转换为Null替换DBNull
        /// </summary>
        public int? NullColumnInt(DataTable dt, int row, string columnName)
        {
            // A missing column or empty cell gives null. Any other text that is not a whole number
            // makes int.Parse throw, because nothing is caught here.
            if (dt.Columns[columnName] == null || string.IsNullOrEmpty(dt.Rows[row][columnName].ToString()))
            {
                return null;
            }
            else {
                return int.Parse(dt.Rows[row][columnName].ToString());
            }
        }
        /// <summary>
        ///  将DataTable的long空字段转换为Null替换DBNull
        /// </summary>
        public long? NullColumnLong(DataTable dt, int row, string columnName)
        {
            if (dt.Columns[columnName] == null || string.IsNullOrEmpty(dt.Rows[row][columnName].ToString()))
            {
                return null;
            }
            else {
                return long.Parse(dt.Rows[row][columnName].ToString());
            }
        }
        /// <summary>
        /// 将DataTable的Double空字段转换为Null替换DBNull
        /// </summary>
        public double? NullColumnDouble(DataTable dt, int row, string columnName)
        {
            if (dt.Columns[columnName] == null || string.IsNullOrEmpty(dt.Rows[row][columnName].ToString()))
            {
                return null;
            }
            else {
                return double.Parse(dt.Rows[row][columnName].ToString());
            }
        }
        /// <summary>
        /// 将DataTable的DateTime空字段转换为Null替换DBNull
        /// </summary>
        public DateTime? NullColumnDate(DataTable dt, int row, string columnName)
        {
            // Follows the same rules as the readers above, parsing the cell text with
            // Convert.ToDateTime under the current culture.
            if (dt.Columns[columnName] == null || string.IsNullOrEmpty(dt.Rows[row][columnName].ToString()))
            {
                return null;
            }
            else {
                return Convert.ToDateTime(dt.Rows[row][columnName].ToString());
            }
        }
        /// <summary>
        /// 将DataTable的Boolean空字段转换为Null替换DBNull
        /// </summary>
        public bool? NullColumnBool(DataTable dt, int row, string columnName)
        {
            if (dt.Columns[columnName] == null || string.IsNullOrEmpty(dt.Rows[row][columnName].ToString()))
            {
                return null;
            }
            else {
                // Convert.ToBoolean on text accepts only true or false in any letter case. A bit
                // column reads as "True" or "False", but a cell holding 1 throws.
                return Convert.ToBoolean(dt.Rows[row][columnName].ToString());
            }
        }
        #endregion

        #region XML格式化
        /// <summary>
        /// 将XElement字段转换为string
        /// </summary>
        public string NullColumnString(XElement item)
        {
            if (item == null)
            {
                return "";
            }
            else {
                // Value joins the text of all descendant nodes, so a nested element returns their
                // combined text.
                return item.Value;
            }
        }
        /// <summary>
        /// 将XElement字段转换为int
        /// </summary>
        public int? NullColumnInt(XElement item)
        {
            // A missing element returns null, but text that fails to parse returns 0. Bad text and
            // a real zero therefore look the same to the caller.
            int? iValue = 0;

            try
            {
                if (item == null)
                {
                    return null;
                }
                else {
                    iValue = int.Parse(item.Value);
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return iValue;
        }
        /// <summary>
        /// 将XElement字段转换为double
        /// </summary>
        public double? NullColumnDouble(XElement item)
        {
            // Follows the same rules as NullColumnInt(XElement): null for a missing element, 0.0
            // when parsing fails.
            double? dValue = 0.0;
            try
            {
                if (item == null)
                {
                    return null;
                }
                else {
                    dValue = double.Parse(item.Value);
                }
            }
            catch (Exception)
            {
                return 0.0;
            }
            return dValue;
        }
        /// <summary>
        /// 将XElement字段转换为long
        /// </summary>
        public long? NullColumnLong(XElement item)
        {
            long? lValue = 0;

            try
            {
                if (item == null)
                {
                    return null;
                }
                else {
                    lValue = long.Parse(item.Value);
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return lValue;
        }
        /// <summary>
        /// 将XElement字段转换为DateTime
        /// </summary>
        public DateTime? NullColumnDate(XElement item)
        {
            // A missing element returns null. Unparsable text returns the current local time
            // instead of null.
            DateTime? dateTime = DateTime.Now;
            try
            {
                if (item == null)
                {
                    return null;
                }
                else {
                    dateTime = Convert.ToDateTime(item.Value);
                }
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
            return dateTime;
        }
        /// <summary>
        /// 将XElement字段转换为bool
        /// </summary>
        public bool? NullColumnBool(XElement item)
        {
            if (item == null)
            {
                return null;
            }
            else {
                // Nothing is caught here, so text other than true or false, for example "1",
                // throws FormatException.
                return Convert.ToBoolean(item.Value);
            }
        }
        #endregion

        #region object格式化
        /// <summary>
        /// 将object字段转换为string
        /// </summary>
        public string NullColumnString(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            else {
                return obj.ToString();
            }
        }
        /// <summary>
        /// 将object字段转换为int
        /// </summary>
        public int? NullColumnInt(object obj)
        {
            int? iValue = 0;
            try
            {
                // Unlike the XML readers, a null or empty object returns 0 here, not null, and
                // unparsable text also returns 0. The double and long versions below work the same
                // way.
                if (obj == null || obj.ToString() == "")
                {
                    return 0;
                }
                else {
                    iValue = int.Parse(obj.ToString());
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return iValue;
        }
        /// <summary>
        /// 将object字段转换为double
        /// </summary>
        public double? NullColumnDouble(object obj)
        {
            double? dValue = 0.0;
            try
            {
                if (obj == null || obj.ToString() == "")
                {
                    return 0.0;
                }
                else {
                    dValue = double.Parse(obj.ToString());
                }
            }
            catch (Exception)
            {
                return 0.0;
            }
            return dValue;
        }
        /// <summary>
        /// 将object字段转换为long
        /// </summary>
        public long? NullColumnLong(object obj)
        {
            long? lValue = 0;
            try
            {
                if (obj == null || obj.ToString() == "")
                {
                    return 0;
                }
                else {
                    lValue = long.Parse(obj.ToString());
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return lValue;
        }
        /// <summary>
        /// 将object字段转换为DateTime
        /// </summary>
        public DateTime? NullColumnDate(object obj)
        {
            // Null or empty input returns the current local time. Text that Convert.ToDateTime
            // cannot read throws, because nothing is caught.
            if (obj == null || obj.ToString() == "")
            {
                return DateTime.Now;
            }
            else {
                return Convert.ToDateTime(obj.ToString());
            }
        }
        /// <summary>
        /// 将object字段转换为bool
        /// </summary>
        public bool? NullColumnBool(object obj)
        {
            // Among the object readers, only this one returns null for null or empty input.
            if (obj == null || obj.ToString() == "")
            {
                return null;
            }
            else {
                return Convert.ToBoolean(obj.ToString());
            }
        }
        #endregion

        public object NullValue(object o)
        {
            // Maps null to DBNull.Value so the result can be assigned to a SqlParameter value.
            if (o == null)
            {
                return DBNull.Value;
            }
            else
            {
                return o;
            }
        }
        public string GetBillNo(string strBillNo)
        {
            StringBuilder sbZeros = new StringBuilder();
            // The loop runs from 0 to 8 minus the length inclusive, so it appends 9 minus the
            // length zeros, or none for 9 or more characters. For example, "SO123" (5 chars) gets
            // 4 zeros and becomes "SO0000123", 9 chars.
            for (int i = 0; i <= 8 - strBillNo.Length; i++)
            {
                sbZeros.Append("0");
            }
            // The zeros go after the first two characters, so the input needs at least two. A
            // shorter string makes Insert throw.
            return strBillNo.Insert(2, sbZeros.ToString());
        }

        /// <summary>
        ///     获取淘宝服务器的url 测试版：http://api.tbsandbox.com/router/rest
        ///     正式版：http://gw.api.taobao.com/router/rest
        /// </summary> 
        /// <param name="strSessionKey">网店主帐号SessionKey</param>
        public static string GetTaoBaoUrl(string strSessionKey)
        {
            string strUrl = string.Empty;
            // strSessionKey is not used, and every call returns the same production gateway
            // address.
            strUrl = "http://gw.api.taobao.com/router/rest";//正式版本的url
            return strUrl;
        }

        public static void WaitThreadEnd(int iPageCount, System.IAsyncResult[] result)
        {
            bool bAllCompleted = false;
            // Created on first use and kept in a static field. Because the mutex is named, it is a
            // system object shared by every caller that opens the same name, so WaitThreadEnd
            // calls run one at a time.
            if (mutex == null)
            {
                mutex = new System.Threading.Mutex(false, "WaitThreadEnd");
            }
            mutex.WaitOne();
            do
            {
                // Each pass starts by assuming completion. The loop ends only after a pass in
                // which all of the first iPageCount results report IsCompleted, so iPageCount must
                // not exceed result.Length.
                bAllCompleted = true;
                int i = 0;
                while (i < iPageCount)
                {

                    if (!result[i].IsCompleted)
                    {
                        // The 1000 ms timeout bounds each wait, so a pass over n unfinished
                        // results takes at most about n seconds before the results are rechecked.
                        result[i].AsyncWaitHandle.WaitOne(1000);
                        bAllCompleted = false;
                    }

                    i++;
                }
            }
            while (!bAllCompleted);
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Assigned lazily by WaitThreadEnd and shared by all callers in the process.
        /// </summary>
        private static Mutex mutex;
    }
}
