/*
 * Builds a SynchLog record for each failure and hands it to InsertSynchLogIntoERP, with one Write
 * overload per kind of failure. Each overload fills the log type code, shop ID, order or bill ID
 * and description. Overloads that know the shop pass the WebshopToStorage on with the record, and
 * the others pass null. Messages for remote API error codes come from GetErrorInfo, which maps a
 * code to localized text loaded through ResManager.LoadKDString and prefers the response's sub_msg
 * text where one is given. The fixed type codes used here are -1, 0, 1, 2 and 3, and one overload
 * takes the code from its caller.
 */
using System;
using System.Xml;
using TaoBao.Model;
using Kingdee.K3;

namespace KingDee.K3Common
{
    public class Log
    {
        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void Write(string strError)
        {
            // Logs free text under type -1 with no shop or order, passing null as the storage
            // argument.
            SynchLog objSynchLog = new SynchLog();
            objSynchLog.LogTypeCode = -1;
            objSynchLog.WebshopID = "";
            objSynchLog.WebOrderID = "";                       
            objSynchLog.LogDesc =strError;          
            TaoBaoDAL.InsertSynchLogIntoERP(null, objSynchLog);
        }
        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void Write(WebshopToStorage storage,string strError)
        {
            // storage must be non-null because its WebshopID is read directly. The text is stored
            // unchanged under type -1, as in the overload above.
            SynchLog objSynchLog = new SynchLog();
            objSynchLog.LogTypeCode = -1;
            objSynchLog.WebshopID = storage.WebshopID;
            objSynchLog.WebOrderID = "";
            objSynchLog.LogDesc = strError;         
            TaoBaoDAL.InsertSynchLogIntoERP(storage, objSynchLog);

        }

        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void Write(WebshopToStorage storage, string code, XmlNode sub_msg)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;      //返回的error_response中的sub_msg的对应翻译后的值
            int iLogType = 1;
            // Unlike most shop overloads, a null storage is accepted here for the shop ID.
            // GetErrorInfo still reads storage.WebshopName when code is "0", so that case needs a
            // real storage.
            string strWebshopID = storage==null?"":storage.WebshopID;
            // Codes are compared as exact strings. Every code other than "-1" and "0", including
            // codes GetErrorInfo does not map, keeps type 1.
            if (code.Equals("-1") || code.Equals("0"))
            {
                iLogType = 0;          //iLogType为0，表示无法连接网络或者无法登录网店，这是操作中断的错误
            }
            strError = GetErrorInfo(storage, code, sub_msg);  //根据返回的error_response中的sub_msg的对应获取错误消息           
            objSynchLog.LogTypeCode = iLogType;
            objSynchLog.WebshopID = strWebshopID;
            objSynchLog.WebOrderID = "";
            objSynchLog.LogDesc = strError;                     //根据返回的error_response中的sub_msg的内容写LogDesc消息
            TaoBaoDAL.InsertSynchLogIntoERP(storage, objSynchLog);

        }
        /// <summary>
        /// Follows the same steps as the overload above and also returns the translated message
        /// through strErrorMsg. That value is assigned before the insert runs, so the caller
        /// receives it even if the insert throws.
        /// </summary>
        public static void Write(WebshopToStorage storage, string code, XmlNode sub_msg,ref string strErrorMsg)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;      //返回的error_response中的sub_msg的对应翻译后的值
            int iLogType = 1;
            string strWebshopID = storage == null ? "" : storage.WebshopID;
            if (code.Equals("-1") || code.Equals("0"))
            {
                iLogType = 0;          //iLogType为0，表示无法连接网络或者无法登录网店，这是操作中断的错误
            }
            strError = GetErrorInfo(storage, code, sub_msg);  //根据返回的error_response中的sub_msg的对应获取错误消息           
            objSynchLog.LogTypeCode = iLogType;
            objSynchLog.WebshopID = strWebshopID;
            objSynchLog.WebOrderID = "";
            objSynchLog.LogDesc = strError;                     //根据返回的error_response中的sub_msg的内容写LogDesc消息
            strErrorMsg = strError;
            TaoBaoDAL.InsertSynchLogIntoERP(storage, objSynchLog);

        }
        

        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void Write(Exception ex)
        {
            SynchLog objSynchLog = new SynchLog();
            // Only ex.Message is stored under type 1, so ex must be non-null. The stack trace and
            // inner exceptions are not kept.
            objSynchLog.LogTypeCode = 1;
            objSynchLog.WebshopID = "";
            objSynchLog.WebOrderID = "";
            objSynchLog.LogDesc = ex.Message;
            TaoBaoDAL.InsertSynchLogIntoERP(null, objSynchLog);
        }
        public static void Write()
        {
            SynchLog objSynchLog = new SynchLog();
            objSynchLog.LogTypeCode = 1;
            objSynchLog.WebshopID = "";
            objSynchLog.WebOrderID = "";
            // A fixed localized message about the sync account set not being enabled or the
            // database server connection failing, logged under type 1.
            objSynchLog.LogDesc = ResManager.LoadKDString("未启用同步账套或数据库服务器连接错误 ！", "005039070049", SubSystemType.SCM);
            TaoBaoDAL.InsertSynchLogIntoERP(null, objSynchLog);

        }
        /// <summary>
        /// The caller chooses the log type through iErrorType. The message names the shop, the item
        /// and the SKU whose stock write-back failed.
        /// </summary>
        public static void Write(WebshopToStorage storage,string strNumIID,string strErrorSKU,int iErrorType)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;
            strError = String.Format(ResManager.LoadKDString("网店[{0}]--商品[{1}]--SKU属性[{2}]反写库存失败！", "201105310000", SubSystemType.SCM), storage.WebshopName,strNumIID,strErrorSKU);
            objSynchLog.LogTypeCode = iErrorType;
            objSynchLog.WebshopID = storage.WebshopID;
            objSynchLog.WebOrderID = "";
            objSynchLog.LogDesc = strError;
            TaoBaoDAL.InsertSynchLogIntoERP(storage, objSynchLog);
        }
        public static void Write(WebshopToStorage storage, string strFID,string strNumIID, string code, XmlNode sub_msg)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;
            // Type 3 marks a write-back failure. The bill ID strFID is stored in WebOrderID so the
            // log row can be traced to that bill.
            int iLogType = 3;
            strError = GetErrorInfo(storage, code, sub_msg);  //根据返回的error_response中的sub_msg的对应获取错误消息           

            // The translated API error is wrapped in a sentence naming the shop and item. For a
            // code GetErrorInfo does not map, such as "11", the sentence ends with nothing after
            // the comma.
            strError = String.Format(ResManager.LoadKDString("网店[{0}]--商品[{1}]反写库存失败，{2}", "201105310000", SubSystemType.SCM), 
                storage.WebshopName,strNumIID, strError);
            objSynchLog.LogTypeCode = iLogType;
            objSynchLog.WebshopID = storage.WebshopID;
            objSynchLog.WebOrderID = strFID;
            objSynchLog.LogDesc = strError;
            TaoBaoDAL.InsertSynchLogIntoERP(storage,  objSynchLog);
        }

        public static void Write(WebshopToStorage storage, string strTID,  string code, XmlNode sub_msg)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;      //返回的error_response中的sub_msg的对应翻译后的值
            // Also type 3, but for an order: the order ID strTID is used both in the message and
            // as WebOrderID.
            int iLogType = 3;
            strError = GetErrorInfo(storage, code, sub_msg);  //根据返回的error_response中的sub_msg的对应获取错误消息           
            strError = String.Format(ResManager.LoadKDString("网店[{0}]--订单[{1}]反写失败，{2}", "201105310000", SubSystemType.SCM), 
                storage.WebshopName,strTID, strError);
            objSynchLog.LogTypeCode = iLogType;
            objSynchLog.WebshopID = storage.WebshopID;
            objSynchLog.WebOrderID = strTID;
            objSynchLog.LogDesc = strError;
            TaoBaoDAL.InsertSynchLogIntoERP(storage, objSynchLog);
        }

        public static void Write(WebshopToStorage storage, string strTID,  string strObject, string code)
        {
            SynchLog objSynchLog = new SynchLog();
            string strError = string.Empty;      //返回的error_response中的sub_msg的对应翻译后的值
            // Type 2 marks an order import failure. Codes "-1" to "-4" pick one of four validation
            // messages, each naming the field or item given in strObject.
            int iLogType = 2;
            // Any other code leaves strError empty, and the row is still inserted with an empty
            // description.
            switch (code)
            {
                case "-1":
                    strError = string.Format(ResManager.LoadKDString("网店[{0}]--订单[{1}]导入失败，[{2}]为必录字段，请到“网上销售订单对应设置”中设置字段对应关系或默认值！", "201105310000", SubSystemType.SCM), 
                        storage.WebshopName,strTID, strObject);        //判断实体中的对象属性的参数验证是否为空， 
                    break;
                case "-2":
                    strError = string.Format(ResManager.LoadKDString("网店[{0}]--订单[{1}]导入失败，[{2}]未设置对应的货品信息，请在“网店商品对应设置”中设置！", "201105310000", SubSystemType.SCM), 
                        storage.WebshopName,strTID, strObject);        //未设置对应商品
                    break;
                case "-3":
                    strError = string.Format(ResManager.LoadKDString("网店[{0}]--订单[{1}]导入失败，[{2}]未设置对应的辅助属性信息，请在“辅助属性对应设置”中设置！", "201105310000", SubSystemType.SCM), 
                        storage.WebshopName,strTID, strObject);        //未设置对应辅助属性
                    break;
                case "-4":
                    strError = string.Format(ResManager.LoadKDString("网店[{0}]--订单[{1}]导入失败，[{2}]转换的信息验证不通过，请在“网上销售订单字段对应设置”中设置！", "201105310000", SubSystemType.SCM), 
                        storage.WebshopName,strTID, strObject);        //转换的信息验证不通过
                    break;
            }
            objSynchLog.LogTypeCode = iLogType;
            objSynchLog.WebshopID = storage.WebshopID;
            objSynchLog.WebOrderID = strTID;           
            objSynchLog.LogDesc = strError;
            TaoBaoDAL.InsertSynchLogIntoERP(storage,objSynchLog);
        }

        /// <summary>
        /// 根据返回的error_response中的sub_msg的对应获取相应的错误信息
        /// </summary>
        private static string GetErrorInfo(WebshopToStorage storage, string code, XmlNode sub_msg)
        {
            // For codes 10 to 43, a non-null sub_msg's InnerText replaces the built-in message, so
            // the response's own detail takes precedence. Codes "-1" and "0" ignore sub_msg. Any
            // unmapped code returns an empty string.
            string strError = string.Empty;
            try
            {
                switch (code)
                {
                    case "-1":
                        strError = ResManager.LoadKDString("网络连接失败，请检测网络环境！", "201105310000", SubSystemType.SCM);
                        break;
                    case "0":
                        // The login-failure text embeds storage.WebshopName, so this branch throws
                        // on a null storage.
                        strError =String.Format(ResManager.LoadKDString("网店登录失败，请检查“网店对应仓库设置”中的[{0}]的网店地址、用户名、密码信息！", "201105310000", SubSystemType.SCM),storage.WebshopName);
                        break;
                    case "10":
                        strError = sub_msg == null ? ResManager.LoadKDString("服务不可用！", "201105310000", SubSystemType.SCM) : sub_msg.InnerText;
                        break;
                    case "12":
                        strError = sub_msg == null ? ResManager.LoadKDString("用户权限不足，应用没有权限调用中级或高级权限的接口，可在淘宝合作伙伴后台提交权限申请！", "201105310000", SubSystemType.SCM) : sub_msg.InnerText;
                        break;
                    case "15":
                        strError = sub_msg == null ? ResManager.LoadKDString("远程服务出错，API调用后端服务出错，首先查看自己的参数是否合法，如果参数没有问题请过一段时间再尝试 ！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "22":
                        strError = sub_msg == null ? ResManager.LoadKDString("传入的method字段必需是你所调用的API的名称，并且该API是确实存在的 ！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    // Codes 24 and 25 share one message about the missing or invalid sign
                    // parameter.
                    case "24":
                    case "25":
                        strError = sub_msg == null ? ResManager.LoadKDString("缺少签名参数，传入的参数中必需包含有效sign字段 ！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "26":
                        strError = sub_msg == null ? ResManager.LoadKDString("缺少SessionKey参数,传入的参数中必需包含session字段！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "27":
                        strError = sub_msg == null ? ResManager.LoadKDString("无效的SessionKey参数，传入的session必需是用户绑定session拿到的，如果报session不合法可能是用户没有绑定session或session过期造成的，用户需要重新绑定一下然后传入新的sessionKey ！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "28":
                        strError = sub_msg == null ? ResManager.LoadKDString("缺少AppKey参数，传入的参数必需包含app_key字段 ！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "29":
                        strError = sub_msg == null ? ResManager.LoadKDString("无效的AppKey参数，应用所处的环境跟选择的环境不一致！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "40":
                        strError = sub_msg == null ? ResManager.LoadKDString("API文档中设置为必选的参数是必传的！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    case "43":
                        strError = sub_msg == null ? ResManager.LoadKDString("参数错误，一般是用户传入参数非法引起的，请仔细检查入参格式、范围是否一一对应！", "201105310000", SubSystemType.SCM): sub_msg.InnerText;
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any exception, such as the null-storage case for code "0", propagates to the
                // calling Write overload, and that overload inserts no log row.
                throw ex;
            }
            return strError;
        }
    }
}
