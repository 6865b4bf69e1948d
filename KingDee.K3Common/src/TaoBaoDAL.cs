/*
 * Reads and writes the synchronisation database behind MidData for a bridge between web shops and
 * the ERP: schedule and setting rows, shop credentials, downloaded goods, SKUs, categories and
 * attributes, trades and order lines, and the ERP-side web order tables built from them. Every
 * member is static and most follow one pattern: build SQL, run it through MidData.ExecuteDt,
 * ExecuteSql, RunProc or RunTableProc, log any exception with Log.Write and return a default.
 * Upserts are written as IF NOT EXISTS ... INSERT ... ELSE UPDATE batches, and product and trade
 * updates are skipped unless the incoming modified time falls in a later minute than
 * FLastSynchTime. Order conversion runs in two stages: UpdateTradeAndOrdersToERP stores raw trades
 * and order lines, then ConvertTradeToWeb2ERP turns them into IC_Web2ERPOrders rows using IDs,
 * bill numbers and field values resolved by the lookup helpers. A shared Parser and the dtFlag
 * table are the only static state the members share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using KingDee.K3MidData;
using TaoBao.Model;
using Kingdee.K3;
namespace KingDee.K3Common
{
    /// <summary>
    /// Holds no per-instance state: every member is static and works only on the two static fields
    /// below or on the database.
    /// </summary>
    public class TaoBaoDAL
    {
        /// <summary>
        /// Shared Parser used by the trade and order conversion, GetSynTimeQueue and
        /// CheckBaseLookupData, both to turn model objects into SQL parameters and to read nullable
        /// integers; several goods methods create a local Parser instead of using this one.
        /// </summary>
        private static Parser parser = new Parser();
        /// <summary>
        /// Scratch table for the last StartSyncFromVB query; GetStartFromVBFlag,
        /// IsSyncByClientConfigForm and SyncByClientType each replace it, and only
        /// GetStartFromVBFlag sets it back to null when no value is found.
        /// </summary>
        private static DataTable dtFlag = null;

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, and concatenating that null into the SQL text yields
        /// an empty literal ''.
        /// </summary>
        private static string EscapeSql(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        #region 同步配置及计划获取

        /// <summary>
        /// 获取同步计划数据
        /// </summary>
        /// <returns></returns>
        public static List<SynchSettingTime> GetSynchSettingTime()
        {
            string strSql = string.Empty;
            List<SynchSettingTime> lstSynchSettingTime = new List<SynchSettingTime>();
            DataTable dt = null;
            // CONVERT style 8 returns the begin and end times as hh:mi:ss text with no date part,
            // and DISTINCT drops plan rows that repeat the same type, interval and time window.
            strSql = @"SELECT DISTINCT FSynchType,FInterval,FIntervalUnit,CONVERT(VARCHAR(100), FBeginTime, 8) AS FBeginTime,CONVERT(VARCHAR(100), FEndTime, 8) AS FEndTime
                                FROM IC_SynchSettingTime";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                // TaoBaoConverter.ConvertSettingTimeToList maps the rows; if the query or the
                // mapping throws, the empty list created above is returned after logging.
                lstSynchSettingTime = TaoBaoConverter.ConvertSettingTimeToList(dt);
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchSettingTime 异常：" + ex.Message);
            }
            return lstSynchSettingTime;
        }

        /// <summary>
        /// 获取同步时间点队列
        /// </summary>
        /// <returns></returns>
        public static List<DateTime> GetSynchTimeQueue()
        {
            List<DateTime> lstSynchTimeQueue = new List<DateTime>();
            DataTable dtSynchTimeQueue = new DataTable();
            try
            {
                // The stored procedure GetSynTimeQueue supplies the time points; each row's
                // FBeginTime becomes one entry in the order the procedure returns them, and a null
                // or empty result gives an empty list.
                dtSynchTimeQueue = MidData.RunTableProc("GetSynTimeQueue");
                if (dtSynchTimeQueue != null && dtSynchTimeQueue.Rows.Count > 0)
                {
                    for (int i = 0; i < dtSynchTimeQueue.Rows.Count; i++)
                    {
                        // Convert.ToDateTime throws on a DBNull FBeginTime, which sends control to
                        // the catch, where the fallback entry is appended after any entries
                        // already collected.
                        lstSynchTimeQueue.Add(Convert.ToDateTime(dtSynchTimeQueue.Rows[i]["FBeginTime"]));
                    }
                }
                return lstSynchTimeQueue;
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchTimeQueue 异常:" + ex.Message);

                //数据处理异常的情况下默认执行同步
                lstSynchTimeQueue.Add(Convert.ToDateTime("1900-01-01 00:00:00.000"));
                return lstSynchTimeQueue;
            }
        }

        /// <summary>
        /// 获取同步类型
        /// </summary>
        /// <returns></returns>
        public static int GetSynchType()
        {
            int iSynchType = 0;
            string strSql = string.Empty;
            List<SynchSetting> lstSynchSetting = new List<SynchSetting>();
            DataTable dt = null;
            strSql = @"SELECT FSynchType FROM IC_SynchSettingTime";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                // Return codes: -1 when IC_SynchSettingTime has no rows, 0 when it has exactly one
                // row whose FSynchType is 0, and 1 for anything else, e.g. two rows both of type 0
                // give 1. An exception is logged and leaves the initial 0.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return -1;
                }
                else
                {

                    // int.Parse runs only when there is a single row, because && stops at the
                    // row-count test; a non-numeric FSynchType there throws into the catch and 0
                    // is returned.
                    if (dt.Rows.Count == 1 && int.Parse(dt.Rows[0]["FSynchType"].ToString()) == 0)
                    {
                        iSynchType = 0;
                    }
                    else
                    {
                        iSynchType = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchType 异常：" + ex.Message);
            }
            return iSynchType;
        }

        /// <summary>
        /// 获取同步数据服务的执行间隔
        /// </summary>
        /// <returns></returns>
        public static double GetSynchDataSrvTime()
        {
            string strSql = string.Empty;
            List<SynchSetting> lstSynchSetting = new List<SynchSetting>();
            DataTable dt = null;
            strSql = @"SELECT FSettingValue
                                FROM IC_SynchSetting
                                    WHERE FSettingName='SynchInterval'";
            // Default of 1 is returned when the SynchInterval row is missing or its value cannot
            // be read; the unit is whatever the caller applies to the number.
            double dReturnValue = 1;
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count != 0)
                {
                    dReturnValue = Convert.ToDouble(dt.Rows[0][0]);
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchDataSrvTime 异常：" + ex.Message);
            }
            return dReturnValue;
        }

        /// <summary>
        /// 获取同步数据服务的端口
        /// </summary>
        /// <returns></returns>
        public static int GetSynchDataSrvPort()
        {
            string strSql = string.Empty;
            DataTable dt = null;
            strSql = @"SELECT FSettingValue
                                FROM IC_SynchSetting
                                    WHERE FSettingName='SyncPort'";
            // 0 is returned when the SyncPort row is missing, empty or not an integer, so a caller
            // cannot tell a missing setting from a stored 0.
            int iReturnValue = 0;
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count != 0)
                {
                    iReturnValue = int.Parse(dt.Rows[0][0].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchDataSrvPort 异常：" + ex.Message);
            }
            return iReturnValue;
        }

        /// <summary>
        /// 更新同步数据服务的执行间隔
        /// </summary>
        /// <param name="dInterval"></param>
        /// <returns></returns>
        public static int UpdateSynchDataSrvTime(decimal dInterval)
        {
            int iReturnValue = 0;
            string strInsert = string.Empty;
            string strUpdate = string.Empty;
            string strSql = string.Empty;

            // A first-time insert stores FSynchChanged=0, while the update below sets it to 1,
            // marking an interval changed after the row was created; the decimal is written into
            // the SQL text directly, e.g. 2.5 gives VALUES('SynchInterval',2.5,0).
            strInsert = string.Concat(@"INSERT INTO IC_SynchSetting(FSettingName,FSettingValue,FSynchChanged) VALUES('SynchInterval',", dInterval, ",0)");
            strUpdate = string.Concat(@"UPDATE IC_SynchSetting SET FSettingValue=", dInterval,
                @",FSynchChanged=1 WHERE FSettingName='SynchInterval'");
            // The server picks one branch: INSERT when no SynchInterval row exists, otherwise
            // UPDATE, so a second call changes the existing row instead of adding another.
            strSql = @"IF NOT EXISTS(SELECT 1 FROM IC_SynchSetting WHERE FSettingName='SynchInterval') BEGIN {0} END ELSE BEGIN {1} END";
            try
            {
                // Returns whatever MidData.ExecuteSql reports for the batch, or 0 when it throws.
                iReturnValue = MidData.ExecuteSql(string.Format(strSql, strInsert, strUpdate));
            }
            catch (Exception ex)
            {
                Log.Write("UpdateSynchDataSrvTime 异常：" + ex.Message);
            }
            return iReturnValue;
        }


        /// <summary>
        /// 更新测试用仓存
        /// </summary>
        /// <param name="strSessionKey"></param>
        /// <returns></returns>
        public static int UpdateTestStorage(string strSessionKey)
        {
            int iReturnValue = 0;
            string strInsert = string.Empty;
            string strDelete = string.Empty;
            string strSql = string.Empty;

            // Fixed test shop mapped to storage '01' and recognised later by login and password
            // 'test'; the DELETE and the EXISTS check use that same pair to find it.
            strInsert = @"INSERT INTO IC_WebshopToStorage(FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FUnUsed) 
                            VALUES('01','Test001','淘宝测试网店','http://','test','test',0)";
            strDelete = @"DELETE FROM IC_WebshopToStorage WHERE FLoginName='test' AND FPwd='test'";
            strSql = @"IF NOT EXISTS(SELECT 1 FROM IC_WebshopToStorage WHERE FLoginName='test' AND FPwd='test') BEGIN {0} END";
            try
            {
                // A null or empty session key removes the test row; any other key inserts it once,
                // since the IF NOT EXISTS guard skips the insert when the row already exists.
                if (string.IsNullOrEmpty(strSessionKey))
                {
                    iReturnValue = MidData.ExecuteSql(strDelete);
                }
                else
                {
                    iReturnValue = MidData.ExecuteSql(string.Format(strSql, strInsert));
                }
            }
            catch (Exception ex)
            {

                Log.Write("UpdateTestStorage 异常：" + ex.Message);
            }
            return iReturnValue;
        }
        #endregion

        #region 获取分销商店铺信息
        /// <summary>
        /// 获取分销商店铺信息
        /// </summary>
        /// <returns></returns>
        public static WebshopToStorage GetKeyAndSecret(string strWebshopID)
        {
            string strSql = string.Empty;
            string strSystemUserName = string.Empty;
            DataTable dt = null;
            WebshopToStorage keyAndSecret = new WebshopToStorage();
            // The shop ID is escaped and quoted; a null ID turns into FWebshopID='' in the text.
            strSql = "SELECT FWebshopName,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage WHERE FWebshopID='" + EscapeSql(strWebshopID) + "'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                // Null means no matching shop. When several rows match, the object created above
                // is returned without any field filled from the table; with exactly one row,
                // WebshopID is copied from the argument rather than read from the row.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    if (dt.Rows.Count == 1)
                    {
                        keyAndSecret.WebshopID = strWebshopID;
                        keyAndSecret.WebshopName = dt.Rows[0]["FWebshopName"].ToString();
                        keyAndSecret.LoginName = dt.Rows[0]["FLoginName"].ToString();
                        keyAndSecret.Password = dt.Rows[0]["FPwd"].ToString();
                        keyAndSecret.SessionKey = dt.Rows[0]["FSessionKey"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the object is still returned, possibly partly filled, whereas
                // GetConnectInfo passes the exception on to its caller.
                Log.Write("GetKeyAndSecret 异常：" + ex.Message);
            }
            return keyAndSecret;
        }

        /// <summary>
        /// 根据AppKey获取分销商店铺信息
        /// </summary>
        /// <param name="strAppKey"></param>
        /// <returns></returns>
        public static WebshopToStorage GetConnectInfo(string strAppKey)
        {
            string strSql = string.Empty;
            string strSystemUserName = string.Empty;
            DataTable dt = null;
            WebshopToStorage keyAndSecret = new WebshopToStorage();
            // Looks the shop up by FLoginName, the value passed in as the app key, and reads
            // FWebShopID too; DataRow column lookup falls back to a case-insensitive match, so
            // FWebshopID below finds the FWebShopID column.
            strSql = "SELECT FWebShopID,FWebshopName,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage WHERE FLoginName='" + EscapeSql(strAppKey) + "'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    // Same result shape as GetKeyAndSecret: null for no row, an unfilled object
                    // when more than one row matches.
                    return null;
                }
                else
                {
                    if (dt.Rows.Count == 1)
                    {
                        keyAndSecret.WebshopID = dt.Rows[0]["FWebshopID"].ToString();
                        keyAndSecret.WebshopName = dt.Rows[0]["FWebshopName"].ToString();
                        keyAndSecret.LoginName = dt.Rows[0]["FLoginName"].ToString();
                        keyAndSecret.Password = dt.Rows[0]["FPwd"].ToString();
                        keyAndSecret.SessionKey = dt.Rows[0]["FSessionKey"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Database errors are not logged here; they reach the caller, who must handle
                // them.
                throw ex;
            }
            return keyAndSecret;
        }
        /// <summary>
        /// 获取分销商店铺信息
        /// </summary>
        /// <returns></returns>
        public static List<WebshopToStorage> GetKeyAndSecret()
        {
            string strSql = string.Empty;
            string strSystemUserName = string.Empty;
            DataTable dt = null;
            List<WebshopToStorage> lstKeyAndSecret = new List<WebshopToStorage>();
            // Only shops whose FIsTested is -1 are listed; UpdateIsTestedValue writes 1, so a shop
            // marked there no longer appears in this list.
            strSql = "SELECT FWebShopID,FWebshopName,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage WHERE FIsTested=-1";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    // Null rather than an empty list when no shop qualifies, so callers must test
                    // for null before iterating.
                    return null;
                }
                else
                {
                    WebshopToStorage keyAndSecret;
                    if (dt.Rows.Count >= 1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            keyAndSecret = new WebshopToStorage();
                            keyAndSecret.WebshopID = dt.Rows[i]["FWebShopID"].ToString();
                            keyAndSecret.WebshopName = dt.Rows[i]["FWebshopName"].ToString();
                            keyAndSecret.LoginName = dt.Rows[i]["FLoginName"].ToString();
                            keyAndSecret.Password = dt.Rows[i]["FPwd"].ToString();
                            keyAndSecret.SessionKey = dt.Rows[i]["FSessionKey"].ToString();
                            lstKeyAndSecret.Add(keyAndSecret);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while reading or mapping rows is passed on to the caller instead of
                // being logged.
                throw ex;
            }
            return lstKeyAndSecret;
        }
        #endregion

        #region 更新同步数据服务的端口
        /// <summary>
        /// 更新同步数据服务的端口
        /// </summary>
        /// <param name="iPort"></param>
        /// <returns></returns>
        public static int UpdateSynchDataSrvPort(int iPort)
        {
            int iReturnValue = 0;
            string strInsert = string.Empty;
            string strUpdate = string.Empty;
            string strSql = string.Empty;

            // Unlike the interval update, updating the port leaves FSynchChanged as it is; only a
            // first insert writes it, as 0.
            strInsert = string.Concat(@"INSERT INTO IC_SynchSetting(FSettingName,FSettingValue,FSynchChanged) VALUES('SyncPort',", iPort, ",0)");
            strUpdate = string.Concat(@"UPDATE IC_SynchSetting SET FSettingValue=", iPort,
                @" WHERE FSettingName='SyncPort'");
            strSql = @"IF NOT EXISTS(SELECT 1 FROM IC_SynchSetting WHERE FSettingName='SyncPort') BEGIN {0} END ELSE BEGIN {1} END";
            try
            {
                iReturnValue = MidData.ExecuteSql(string.Format(strSql, strInsert, strUpdate));
            }
            catch (Exception ex)
            {
                Log.Write("UpdateSynchDataSrvPort 异常：" + ex.Message);
            }
            return iReturnValue;
        }
        #endregion

        #region 获取其它设置数据
        /// <summary>
        /// 获取需要被同步的数据
        /// </summary>
        /// <returns></returns>
        public static List<SynchSetting> GetSynchSetting()
        {
            string strSql = string.Empty;
            List<SynchSetting> lstSynchSetting = new List<SynchSetting>();
            DataTable dt = null;
            // Returns every IC_SynchSetting row except four names that have their own accessors in
            // this class: the interval, the StartSyncFromVB control row, the SKU flag and the sync
            // content.
            strSql = @"SELECT FID,FSettingName,FSettingValue,FDesc,FSynchChanged  FROM IC_SynchSetting WHERE FSettingName  not in ('SynchInterval','StartSyncFromVB','SynchDataBySKU','SyncContent')";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                // Rows are mapped by TaoBaoConverter.ConvertSettingToList; any failure yields the
                // empty list.
                lstSynchSetting = TaoBaoConverter.ConvertSettingToList(dt);
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchSetting 异常：" + ex.Message);
            }
            return lstSynchSetting;
        }
        /// <summary>
        /// Returns the FSettingValue of the OrderSynchState row as text, or an empty string when
        /// the row is missing or the query fails; the other selected columns are not read.
        /// </summary>
        public static string GetSynchOrderSynchState()
        {
            string strSql = string.Empty;

            string strState = string.Empty;
            DataTable dt = null;
            strSql = @"SELECT FSettingName,FSettingValue,FSynchChanged  FROM IC_SynchSetting WHERE FSettingName='OrderSynchState'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count != 0)
                {
                    strState = dt.Rows[0]["FSettingValue"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchOrderSynchState 异常：" + ex.Message);
            }
            return strState;
        }
        /// <summary>
        /// Same lookup as GetSynchOrderSynchState for the SyncContent row, which GetSynchSetting
        /// leaves out of its list.
        /// </summary>
        public static string GetSynchContent()
        {
            string strSql = string.Empty;

            string strState = string.Empty;
            DataTable dt = null;
            strSql = @"SELECT FSettingName,FSettingValue,FSynchChanged  FROM IC_SynchSetting WHERE FSettingName='SyncContent'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count != 0)
                {
                    strState = dt.Rows[0]["FSettingValue"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSynchContent 异常：" + ex.Message);
            }
            return strState;
        }


        /// <summary>
        /// 判断此店铺是否被删除
        /// </summary>
        /// <param name="storage"></param>
        /// <returns></returns>
        public static bool IsUnUsedWebshop(WebshopToStorage storage)
        {
            bool bResult = false;
            string strSql = string.Empty;
            DataTable dt = null;
            // True when at least one row with FUnUsed=0 has the storage's FStorage code, so the
            // answer is per storage code, not per shop ID. ConvertTradeToWeb2ERP stops its whole
            // run as soon as this returns false.
            strSql = @"SELECT 1 FROM IC_WebshopToStorage WHERE FUnUsed=0 AND FStorage='" + EscapeSql(storage.Storage) + "'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {

                // A query failure leaves false, which also stops ConvertTradeToWeb2ERP.
                Log.Write("IsUnUsedWebshop 异常：" + ex.Message);
            }
            return bResult;
        }

        #endregion

        #region 获取仓存与网上店铺
        /// <summary>
        /// 获取所有守时仓存与网上店铺
        /// </summary>
        /// <returns></returns>
        public static List<WebshopToStorage> GetWebshopToStorages(int mode)
        {
            string strSql = string.Empty;
            List<WebshopToStorage> lstWebshopToStorage = new List<WebshopToStorage>();
            DataTable dt = null;
            // mode picks the shop set: 1 every row, 2 and 8 every row with FUnUsed=0, and 3 to 7 a
            // set returned only when the StartSyncFromVB row carries the matching FSynchChanged
            // code (101, 100, 102, 103 and 104 respectively).
            switch (mode)
            {

                case 1:
                    strSql = @"SELECT FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage";
                    break;
                case 2:    //只 ERP 端配置了的同步数据

                    strSql = @"SELECT FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey
                                FROM IC_WebshopToStorage WHERE FUnUsed=0 ";
                    break;
                case 3:    //单个网店同步
                    // Mode 3 returns the active shops whose FID equals the value of the first
                    // syncWEBID setting row, and no rows when the StartSyncFromVB code is not 101.
                    strSql = @" if   EXISTS(select 1 FROM IC_SynchSetting WHERE FSettingName='StartSyncFromVB' AND FSynchChanged=101) SELECT FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage
                                WHERE FUnUsed=0  AND FID=(select TOP 1 FSettingValue  FROM  IC_SynchSetting WHERE FSettingName='syncWEBID')";//作对应同步设置控制
                    break;
                case 4:    //智能修改仓库数据的商品同步

                    // Mode 4 joins on FWebshopID to IC_SynchSetting rows with FSynchChanged 100,
                    // so only shops having such a setting row come back; FID and FWebshopID are
                    // prefixed because both tables have those columns.
                    strSql = @" if   EXISTS(select 1 FROM IC_SynchSetting WHERE FSettingName='StartSyncFromVB' AND FSynchChanged=100) SELECT IC_WebshopToStorage.FID,FStorage,IC_WebshopToStorage.FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage INNER JOIN IC_SynchSetting  ON IC_WebshopToStorage.FWebshopID = IC_SynchSetting.FWebshopID 
                                WHERE FUnUsed=0  AND FSynchChanged=100 ";//作对应同步设置控制
                    break;
                case 5: //商品同步由客户端来确定范围
                    strSql = @"if   EXISTS(select 1 FROM IC_SynchSetting WHERE FSettingName='StartSyncFromVB' AND FSynchChanged=102) SELECT FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey
                                FROM IC_WebshopToStorage WHERE FUnUsed=0 ";//作对应同步设置控制
                                
                    break;
                case 6:    //智能修改仓库数据的订单同步     
                    // Modes 6 and 7 take TOP 1 active shop without ORDER BY, so which shop is
                    // returned is left to the server.
                    strSql = @"if   EXISTS(select 1 FROM IC_SynchSetting WHERE FSettingName='StartSyncFromVB' AND FSynchChanged=103) SELECT TOP 1 FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey
                                FROM IC_WebshopToStorage WHERE FUnUsed=0 ";//作对应同步设置控制
                    break;
                case 7:     //智能修改仓库数据的订单同步并转换为K3网上订单

                    strSql = @"if   EXISTS(select 1 FROM IC_SynchSetting WHERE FSettingName='StartSyncFromVB' AND FSynchChanged=104) SELECT TOP 1 FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey
                                FROM IC_WebshopToStorage WHERE FUnUsed=0 ";//作对应同步设置控制
                    break;
                case 8:    //商品和订单都同步到 ERP

                    strSql = @"SELECT FID,FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey
                                FROM IC_WebshopToStorage WHERE FUnUsed=0 ";//作对应同步设置控制
                    break;
                // Any other mode leaves strSql empty and that empty text is passed to ExecuteDt.
                default:
                    break;
            }


            try
            {
                dt = MidData.ExecuteDt(strSql);
                // The resulting table is mapped by ConvertStorageToList whatever its row count; a
                // failure returns the empty list.
                lstWebshopToStorage = TaoBaoConverter.ConvertStorageToList(dt);
            }
            catch (Exception ex)
            {
                Log.Write("GetWebshopToStorages 异常：" + ex.Message);
            }
            return lstWebshopToStorage;
        }
        #endregion

        #region  同步商品
        /// <summary>
        /// 获取当前店铺所有商品ID
        /// </summary>
        /// <returns></returns>
        public static DataTable GetWebshopGoods(WebshopToStorage storage)
        {
            string strSql = string.Empty;

            DataTable dt = null;
            // Returns the raw table of FNumIID values stored for the shop, or null when the query
            // throws.
            strSql = @"SELECT FNumIID
                                FROM IC_WebshopGoods
                                        WHERE FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
            try
            {
                dt = MidData.ExecuteDt(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("GetWebshopGoods 异常：" + ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// 获取更新到ERP的商品
        /// </summary>
        /// <param name="storage">仓存与网上店铺对象</param>
        /// <param name="dt">TopClient取回来的商品</param>
        public static void UpdateProductsToERP(WebshopToStorage storage, DataTable dt)
        {

            try
            {
                string strInsertAll = string.Empty;
                string strUpdateAll = string.Empty;
                string strSql = string.Empty;

                Parser parser = new Parser();
                // ConvertGoodsToList turns the downloaded rows into WebshopProduct objects for
                // this storage; each product is then written with its own batch and its own
                // parameters from ConvertToParams.
                List<WebshopProduct> lstGoods = TaoBaoConverter.ConvertGoodsToList(storage, dt);
                foreach (WebshopProduct product in lstGoods)
                {
                    strInsertAll = @"INSERT INTO [IC_WebshopProduct] ([FProductId],[FOuterId],[FTsc],[FName],[FCreatedTime],[FModifiedTime],[FCid],[FCatName],[FProps],[FPropsStr],[FBinds],[FBindsStr],[FSaleProps],[FSalePropsStr],[FCustomerProps],[FPropertyAlias],[FPrice],[FShopPrice],[FStandardPrice],[FDesc],[FStatus],[FSaleNum],[FVerticalMarket],[FWebshopID])
VALUES(@productid,@outerid,@tsc,@name,@createdtime,@modifiedtime,@cid,@catname,@props,@propsstr,@binds,@bindsstr,@saleprops,@salepropsstr,@customerprops,@propertyalias,@price,@shopprice,@standardprice,@desc,@status,@salenum,@verticalmarket,@webshopid)";
                    strUpdateAll = @"
                    UPDATE [IC_WebshopProduct]
                       SET [FProductId] = @productid
                          ,[FOuterId] = @outerid
                          ,[FTsc] = @tsc
                          ,[FName] = @name
                          ,[FCreatedTime] = @createdtime
                          ,[FModifiedTime] = @modifiedtime
                          ,[FCid] = @cid
                          ,[FCatName] = @catname
                          ,[FProps] = @props
                          ,[FPropsStr] = @propsstr
                          ,[FBinds] = @binds
                          ,[FBindsStr] = @bindsstr
                          ,[FSaleProps] = @saleprops
                          ,[FSalePropsStr] = @salepropsstr
                          ,[FCustomerProps] = @customerprops
                          ,[FPropertyAlias] = @propertyalias
                          ,[FPrice] = @price
                          ,[FShopPrice] = @shopprice
                          ,[FStandardPrice] = @standardprice
                          ,[FDesc] = @desc
                          ,[FStatus] = @status
                          ,[FSaleNum] = @salenum
                          ,[FVerticalMarket] = @verticalmarket
                          ,[FWebshopID] = @webshopid
                          ,[FLastSynchTime] = getdate()
                     WHERE [FProductId] = @productid";
                    // Inserts a new product, otherwise updates it only when @modifiedtime falls in
                    // a later minute than FLastSynchTime: last sync 10:05:30 and modified 10:06:10
                    // give DATEDIFF 1 and update, modified 10:05:50 gives 0 and is skipped. The
                    // UPDATE stamps FLastSynchTime with getdate().
                    strSql = @"IF NOT EXISTS (SELECT 1 FROM [IC_WebshopProduct] WHERE FProductId=@productid) BEGIN {0} END ELSE BEGIN IF EXISTS(SELECT 1 FROM [IC_WebshopProduct] WHERE FProductId=@productid AND DATEDIFF(MINUTE,FLastSynchTime,@modifiedtime) > 0) BEGIN {1} END END";

                    // The loop sits inside one try, so the first failing product ends the loop and
                    // the products after it are not written.
                    MidData.ExecuteSql(string.Format(strSql, strInsertAll, strUpdateAll), parser.ConvertToParams(product));
                }
            }
            catch (Exception ex)
            {

                Log.Write("UpdateProductsToERP 异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Upserts each downloaded goods row into IC_WebshopGoods keyed by category (FCID2), item
        /// ID and shop, setting FIsDisplay to 1 on both insert and update; after
        /// SetAllGoodsUnVisible has set every row to 0, only goods written again here become
        /// visible.
        /// </summary>
        public static void GetOnSaleWebshopGoods(List<WebshopGoods> lstWebshopGoods)
        {
            try
            {
                Parser parser = new Parser();
                string strInsertAll = string.Empty;
                string strUpdateAll = string.Empty;
                string strSql = string.Empty;
                if (lstWebshopGoods != null && lstWebshopGoods.Count > 0)
                {
                    foreach (WebshopGoods webshopGoods in lstWebshopGoods)
                    {
                        strInsertAll = @"INSERT INTO [IC_WebshopGoods]([FDetailURL],[FNumIID],[FTitle],[FNick],[FType],[FPropsName],[FPromotedService],[FCID2],
                                                     [FSellerCIDs],[FProps],[FInputPIDs],[FInputStr],[FDesc],[FNum],[FValidThru],[FListTime],[FDelistTime],[FStuffStatus],
                                                     [FPrice],[FPostFee],[FExpressFee],[FEmsFee],[FHasDiscount],[FFreightPayer],[FHasInvoice],[FHasWarranty],[FHasShowcase],
                                                     [FModifiedTime],[FIncrement],[FApproveStatus],[FPostageID],[FProductID],[FAuctionPoint],[FPropertyAlias],[FOuterID],
                                                     [FIsVirtual],[FIsTaobao],[FIsEx],[FIsTiming], [FIs_3D],[FScore],[FVolume],[FOneStation],[FSecondKill],[FAuto_fill],
                                                     [FViolation],[FCreatedTime],[FIsPrepay],[FWapDesc],[FWapDetailURL],[FCodPostageID],[FSellPromise],[FWebshopID],[FIsDisplay])
                                             VALUES (@detailURL,@numiid,@title,@nick,@type,@propsName,@promotedService,@cID2,
                                                     @sellerCIDs,@props,@inputPIDs,@inputStr,@desc,@num,@validthru,@listTime,@delistTime,@stuffStatus,
                                                     @price,@postFee,@expressFee,@emsFee,@hasDiscount,@freightPayer,@hasInvoice,@hasWarranty,@hasShowCase,
                                                     @modifiedTime,@increment,@approveStatus,@postageID,@productID,@auctionPoint,@propertyAlias,@outerID,
                                                     @isVirtual,@isTaobao,@isEx,@isTiming, @is3d,@score,@volume,@oneStation,@secondKill,@autofill,
                                                     @violation,@createdTime,@isPrepay,@wapDesc,@wapDetailURL,@codPostageID,@sellPromise,@webshopID,1)";
                        strUpdateAll = @"UPDATE [IC_WebshopGoods] 
                                               SET   [FDetailURL]=@detailURL,[FTitle]=@title,[FNick]=@nick,[FType]=@type,[FPropsName]=@propsName,
                                                         [FPromotedService]=@promotedService,[FSellerCIDs]=@sellerCIDs,[FProps]=@props,
                                                         [FInputPIDs]=@inputPIDs,[FInputStr]=@inputStr,[FDesc]=@desc,[FNum]=@num,[FValidThru]=@validthru,
                                                         [FListTime]=@listTime,[FDelistTime]=@delistTime,[FStuffStatus]=@stuffStatus,
                                                         [FPrice]= @price,[FPostFee]=@postFee,[FExpressFee]=@expressFee,[FEmsFee]=@emsFee,[FHasDiscount]=@hasDiscount,
                                                         [FFreightPayer]=@freightPayer,[FHasInvoice]=@hasInvoice,[FHasWarranty]=@hasWarranty,[FHasShowcase]=@hasShowcase,
                                                         [FModifiedTime]=@modifiedTime,[FIncrement]=@increment,[FApproveStatus]=@approveStatus,[FPostageID]=@postageID,
                                                         [FProductID]=@productID,[FAuctionPoint]=@auctionPoint,[FPropertyAlias]=@propertyAlias,[FOuterID]=@outerID,
                                                         [FIsVirtual]=@isVirtual,[FIsTaobao]=@isTaobao,[FIsEx]=@isEx,[FIsTiming]=@isTiming, [FIs_3D]=@is3d,[FScore]=@score,
                                                         [FVolume]=@volume,[FOneStation]=@oneStation,[FSecondKill]=@secondKill,[FAuto_fill]=@autofill,
                                                         [FViolation]=@violation,[FCreatedTime]=@createdTime,[FIsPrepay]=@isPrepay,[FWapDesc]=@wapDesc,
                                                         [FWapDetailURL]=@wapDetailURL,[FCodPostageID]=@codPostageID,[FSellPromise]=@sellPromise,[FIsDisplay]=1
                                                WHERE [FCID2]=@cID2 AND [FNumIID]=@numiid and [FWebshopID]=@webshopID";
                        // Unlike the product and trade batches, an existing goods row is always
                        // updated here, without comparing modified times.
                        strSql = @"IF NOT EXISTS (SELECT TOP 1 1 FROM [IC_WebshopGoods] WHERE  [FCID2]=@cID2 AND [FNumIID]=@numiid and [FWebshopID]=@webshopID) 
                                                                                            BEGIN {0} END ELSE BEGIN {1} END";
                        // With ANSI_WARNINGS OFF, SQL Server truncates text too long for its
                        // column instead of failing the statement, so long titles or descriptions
                        // still save; the setting is switched back on at the end of the same
                        // batch.
                        strSql = @"SET ANSI_WARNINGS OFF " + strSql + " SET ANSI_WARNINGS ON ";
                        // One exception stops the loop, since the try wraps the whole foreach.
                        MidData.ExecuteSql(string.Format(strSql, strInsertAll, strUpdateAll), parser.ConvertToParams(webshopGoods));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetOnSaleWebshopGoods 异常：" + ex.Message);
            }

        }
        /// <summary>
        /// Upserts SKUs keyed by SKU ID and item ID, storing a readable name built from the SKU
        /// properties next to the values bound as parameters.
        /// </summary>
        public static void GetSku(List<Top.Api.Domain.Sku> lstSku)
        {
            try
            {
                Parser parser = new Parser();
                string strInsertAll = string.Empty;
                string strUpdateAll = string.Empty;
                string strSql = string.Empty;
                if (lstSku != null && lstSku.Count > 0)
                {
                    foreach (Top.Api.Domain.Sku sku in lstSku)
                    {
                        // The name is resolved before the statement is built and goes into the SQL
                        // as an escaped literal, while every other column is a parameter from
                        // ConvertToParams(sku).
                        string strSkuName = EscapeSql(TransSkuIDToSkuName(sku.Properties));
                        strInsertAll = string.Format(@"INSERT INTO [IC_Sku]( [FSkuID], [FNumIID],[FProperties],[FQuantity],[FPrice],[FOuterID],[FCreatedTime], [FModifiedTime], [FStatus],[FSKUName]) VALUES (@SkuId,@NumIid,@Properties,@Quantity,@Price,@OuterId,@Created,@Modified,@Status,'{0}')", strSkuName);
                        strUpdateAll = string.Format(@"UPDATE [IC_Sku]       
                                                                               SET [FSkuID]=@SkuId, [FProperties]=@Properties,[FQuantity]=@Quantity, [FPrice]=@Price,
                                                                                      [FOuterID]=@OuterId,[FCreatedTime]=@Created, [FModifiedTime]=@Modified, [FStatus]=@Status,[FSKUName]='{0}'
                                                WHERE [FSkuID]=@SkuId AND [FNumIID]=@NumIid", strSkuName);
                        strSql = @"IF NOT EXISTS (SELECT TOP 1 1 FROM  [IC_Sku]   WHERE [FSkuID]=@SkuId AND [FNumIID]=@NumIid)  BEGIN {0} END ELSE BEGIN {1} END";
                        // A lookup failure rethrown by GetPropertyName reaches the catch below and
                        // ends the loop for all later SKUs.
                        MidData.ExecuteSql(string.Format(strSql, strInsertAll, strUpdateAll), parser.ConvertToParams(sku));
                    }
                }

            }
            catch (Exception ex)
            {

                Log.Write("GetSku 异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 将SkuID转成属性名称
        /// </summary>
        /// <param name="strFProperties"></param>
        /// <returns></returns>
        private static string TransSkuIDToSkuName(string strFProperties)
        {
            // Builds a name from "pid:vid" pairs separated by ';': for "p1:v1;p2:v2" each pair is
            // looked up with GetPropertyName, the names are joined with '+' and the trailing '+'
            // is cut, giving e.g. "Red+XL". A pair with no alias still adds its '+' separator.
            string strGroup = string.Empty;
            // Null or empty properties give an empty name without touching the database.
            if (string.IsNullOrEmpty(strFProperties))
            {
                return string.Empty;
            }
            string[] arrSeq = strFProperties.Split(';');
            foreach (string item in arrSeq)
            {
                string[] arrProperty = item.Split(':');
                string strName = GetPropertyName(arrProperty);
                strGroup += strName + "+";
            }
            return strGroup.Trim().Substring(0, strGroup.Length - 1);
        }

        /// <summary>
        /// Returns FNameAlias of the first IC_WebAttrValue row for the pair, or empty when there is
        /// none; arrProperty needs at least two items, so a part without ':' throws, and every
        /// exception is rethrown to the caller.
        /// </summary>
        private static string GetPropertyName(string[] arrProperty)
        {
            string strName = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                strSql = string.Format(@"SELECT FNameAlias FROM IC_WebAttrValue WHERE FPID='{0}' AND FVID='{1}' ",
                                        EscapeSql(arrProperty[0]), EscapeSql(arrProperty[1]));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strName = dt.Rows[0]["FNameAlias"].ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strName;
        }

        /// <summary>
        /// 判断商品是diy还是普通商品
        /// </summary>
        /// <param name="lNumIID"></param>
        /// <param name="dtSKU"></param>
        /// <returns></returns>
        public static bool HaveSKU(long? lNumIID, ref DataTable dtSKU)
        {
            string strSql = string.Empty;
            bool blnHave = false;

            // dtSKU is replaced with the query result, even when it is empty; true means the item
            // has at least one SKU row. A null lNumIID leaves nothing after 'FNumIID=', the
            // resulting error is logged, false is returned and dtSKU keeps the caller's table.
            strSql = "SELECT FProperties,FSkuID FROM IC_SKU WHERE FNumIID=" + lNumIID;
            try
            {
                dtSKU = MidData.ExecuteDt(strSql);
                if (dtSKU != null && dtSKU.Rows.Count != 0)
                {
                    blnHave = true;
                }
            }
            catch (Exception ex)
            {
                Log.Write("HaveSKU 异常：" + ex.Message);
            }
            return blnHave;
        }

        /// <summary>
        /// Returns the goods row's FCID2 for the item in this shop, or null when there is no row,
        /// the value is not a number, or the query fails.
        /// </summary>
        public static long? GetItemCID(long? lNumIID, WebshopToStorage storage)
        {
            try
            {
                DataTable dt = null;
                string strSql = "SELECT FCID2 FROM IC_WebshopGoods WHERE FNumIID=" + lNumIID + " AND FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
                dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    return long.Parse(dt.Rows[0]["FCID2"].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetItemCID 异常：" + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Same lookup for the FProps text; the not-found and the error case both return an empty
        /// string.
        /// </summary>
        public static string GetItemProps(long? lNumIID, WebshopToStorage storage)
        {
            try
            {
                DataTable dt = null;
                string strSql = "SELECT FProps FROM IC_WebshopGoods WHERE FNumIID=" + lNumIID + " AND FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
                dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return ("");
                }
                else
                {
                    return dt.Rows[0]["FProps"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetItemProps 异常：" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 判断商品是否是关联辅助属性或者多属性
        /// </summary>
        /// <param name="lNumIID"></param>
        /// <param name="storage"></param>
        /// <param name="iAuxItemClassID"></param>
        /// <returns></returns>
        public static bool HaveAuxID(long? lNumIID, WebshopToStorage storage, ref int iAuxItemClassID, ref int iAuxType, ref string strMaterilCode)
        {
            // Finds the ERP material mapped to the item in this shop and its auxiliary class, then
            // writes three ref outputs from the first row: material number, auxiliary class ID and
            // that class's FType. The inner join on t_ItemClass means a material whose class has
            // no row returns nothing, leaving all refs untouched and the result false.
            bool blnHave = false;
            try
            {
                DataTable dt = null;
                string strSql = @"SELECT t_icitem.FNumber,t_icitem.FAuxClassID,t_ItemClass.FType,t_ItemClass.FName 
                                FROM t_icitem INNER JOIN IC_GoodsToMateriel
                                    ON t_icitem.FNumber=IC_GoodsToMateriel.FMaterielCode
                                    INNER JOIN t_ItemClass ON t_icitem.FAuxClassID=t_ItemClass.FItemClassID
                                        WHERE IC_GoodsToMateriel.FNumIID='" + lNumIID + "' AND FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    ///辅助属性的物料代码
                    strMaterilCode = dt.Rows[0]["FNumber"].ToString();
                    iAuxItemClassID = int.Parse(dt.Rows[0]["FAuxClassID"].ToString());
                    // True only for a positive class ID; iAuxType is written from the row either
                    // way.
                    if (iAuxItemClassID > 0)
                    {
                        blnHave = true;
                    }
                    iAuxType = int.Parse(dt.Rows[0]["FType"].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("HaveAuxID 异常：" + ex.Message);
            }
            return blnHave;
        }

        /// <summary>
        /// 获取关联的单属性辅助属性ID值
        /// </summary>
        /// <param name="iAuxItemClassID"></param>
        /// <param name="strAuxCode"></param>
        /// <returns></returns>
        private static int GetSingleAuxID(int iAuxItemClassID, string strAuxCode, long? lNumIID, string strTradeID, int iEntryID)
        {
            int iAuxPropID = 0;
            DataTable dt = null;
            string strAuxName = string.Empty;
            DataTable dtAuxName = null;
            try
            {
                // Reads the SKU property text of one order line, found by trade ID, item and entry
                // number; strTradeID must parse as a long, otherwise the exception is logged and 0
                // is returned.
                string strSql = string.Format(@"SELECT TOP 1 FSkuPropertiesName FROM IC_Weborder WHERE FTradeID={0} AND FNumIID={1} AND FEntryID={2}", long.Parse(strTradeID), lNumIID, iEntryID);
                dtAuxName = MidData.ExecuteDt(strSql);
                strAuxName = dtAuxName.Rows[0]["FSkuPropertiesName"].ToString();
                // Keeps the text after the first ':', e.g. "Color:Red" becomes "Red"; with no ':'
                // IndexOf gives -1, so the whole text is kept.
                strAuxName = strAuxName.Substring(strAuxName.IndexOf(':') + 1);
                strSql = string.Empty;
                // Matches that value name against t_AuxItem names within the class; the result
                // stays 0 when no name matches, and also when the order line is missing, because
                // Rows[0] on an empty table throws into the catch.
                strSql = string.Format(@"SELECT FItemID FROM t_AuxItem WHERE  FItemClassID={0} AND  FName= '{1}'", iAuxItemClassID, EscapeSql(strAuxName));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    iAuxPropID = int.Parse(dt.Rows[0]["FItemID"].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetSingleAuxID 异常：" + ex.Message);
            }
            return iAuxPropID;

        }

        /// <summary>
        /// Looks the auxiliary item up by its FNumber code within the class instead of by name;
        /// returns 0 when none matches and rethrows database errors.
        /// </summary>
        private static int GetSingleAuxID(int iAuxItemClassID, string strAuxCode)
        {
            int iAuxPropID = 0;
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                strSql = @"SELECT FItemID FROM t_AuxItem WHERE FItemClassID=" + iAuxItemClassID + " AND FNumber='" + EscapeSql(strAuxCode) + "'";

                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    iAuxPropID = int.Parse(dt.Rows[0]["FItemID"].ToString());
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return iAuxPropID;
        }

        /// <summary>
        /// Counts the property descriptors defined for the auxiliary class in t_ItemPropDesc; COUNT
        /// always yields a row, so 0 means no descriptors or a failed query.
        /// </summary>
        public static int GetAuxCount(int iAuxItemClassID)
        {
            int iCount = 0;
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                strSql = @"SELECT COUNT(FPropID) AS AuxCount FROM t_ItemPropDesc WHERE FItemClassID=" + iAuxItemClassID;
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    iCount = int.Parse(dt.Rows[0]["AuxCount"].ToString());
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetAuxCount 异常：" + ex.Message);
            }
            return iCount;
        }

        /// <summary>
        /// Scans the FSearch/FAttrName table filled by HaveRelationAuxID and returns FAttrName of
        /// the first row whose FSearch, compared as text, equals strSearch, e.g. FSearch 3001
        /// matches "3001"; an empty string means no row matched.
        /// </summary>
        private static string GetSearchString(DataTable dt, string strSearch)
        {
            string strReturn = string.Empty;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (strSearch.Equals(dt.Rows[i]["FSearch"].ToString()))
                {
                    strReturn = dt.Rows[i]["FAttrName"].ToString();
                    break;
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Checks one auxiliary class against the item's web properties: it gathers all t_AuxItem
        /// codes of the class, loads the material's web property mappings for that class, shop and
        /// category restricted to those codes, and reports true when any mapping's "FPID:FVID"
        /// equals an entry of arrProp. On a match it records the mapped code and name; for type 4
        /// it also adds a (class, name) row to dtTemp for the later multi-column lookup.
        /// </summary>
        private static bool HaveRelationAuxID(WebshopToStorage storage, string[] arrProp, long? lCID, int iAuxItemClassID,
            ref int iAuxPropID, string strMaterilCode, ref string strSingleAttrCode,
            ref DataTable dtTemp, int iAuxType)
        {
            DataTable dtAllAttr = null;
            DataTable dtAttr = null;
            bool blnHave = false;
            string strAttrName = string.Empty;
            try
            {
                string strSql = string.Empty;
                //检查对应辅助属性分类下的所有辅助属性编码
                strSql = "SELECT FNumber FROM t_AuxItem WHERE FItemClassID=" + iAuxItemClassID;
                dtAllAttr = MidData.ExecuteDt(strSql);
                if (dtAllAttr != null && dtAllAttr.Rows.Count > 0)
                {
                    StringBuilder sbAllAttrCode = new StringBuilder();
                    int iAttrCodeCount = dtAllAttr.Rows.Count;

                    for (int i = 0; i < iAttrCodeCount; i++)
                    {

                        string strAuxCode = dtAllAttr.Rows[i]["FNumber"].ToString();
                        // Builds a quoted, comma-separated IN list, e.g. codes A01 and A02 give
                        // 'A01','A02'; no comma follows the last code, so the list is well-formed.
                        sbAllAttrCode.Append("'" + EscapeSql(strAuxCode) + "'");
                        if (i != iAttrCodeCount - 1)
                        {
                            sbAllAttrCode.Append(",");
                        }
                    }

                    // DISTINCT folds the repeats produced by joining to IC_WebshopGoodCatalog,
                    // which matches on shop ID alone and so multiplies each mapping by the shop's
                    // catalog rows.
                    strSql = @"SELECT distinct IC_WebAttrValue.FPID,IC_WebAttrValue.FVID,IC_GoodsToMaterielAttr.FAttrCode,IC_GoodsToMaterielAttr.FAttrName
                                               FROM IC_GoodsToMaterielAttr 
                                                   left JOIN IC_WebAttrName ON  IC_GoodsToMaterielAttr.FWebAttrType=IC_WebAttrName.FPropName
                                                   INNER JOIN IC_WebAttrValue ON  IC_GoodsToMaterielAttr.FWebAttrName=IC_WebAttrValue.FName
                                                    INNER JOIN IC_WebshopGoodCatalog ON IC_GoodsToMaterielAttr.FWebshopID=IC_WebshopGoodCatalog.FWebshopID
                                                     WHERE IC_GoodsToMaterielAttr.FMaterielCode='" + EscapeSql(strMaterilCode) + "' AND IC_GoodsToMaterielAttr.FAttrType=" + iAuxItemClassID
                        + " AND IC_GoodsToMaterielAttr.FAttrCode IN (" + sbAllAttrCode.ToString() + ") AND IC_GoodsToMaterielAttr.FWebshopID='" + EscapeSql(storage.WebshopID)
                        + "' AND IC_WebAttrValue.FCID=" + lCID;
                    dtAttr = MidData.ExecuteDt(strSql);
                    int iRelationRowCount = dtAttr.Rows.Count;
                    if (dtAttr != null && iRelationRowCount > 0)
                    {
                        for (int i = 0; i < dtAttr.Rows.Count; i++)
                        {
                            // Key in the same "pid:vid" form as the entries of arrProp, e.g. FPID
                            // 10 and FVID 20 give "10:20".
                            string strPropKey = dtAttr.Rows[i]["FPID"].ToString() + ":" + dtAttr.Rows[i]["FVID"].ToString();

                            foreach (string prop in arrProp)
                            {
                                
                                if (prop == strPropKey )
                                {
                                    // Each matching row overwrites the code and name, so with
                                    // several matches the last one wins; blnHave stays true once
                                    // set.
                                    blnHave = true;
                                    strSingleAttrCode = dtAttr.Rows[i]["FAttrCode"].ToString();
                                    strAttrName = dtAttr.Rows[i]["FAttrName"].ToString();

                                    if (iAuxType == 4)//多属性就应该收集所有符合条件的FAuxItemID
                                    {
                                        DataRow dr = dtTemp.NewRow();
                                        dr["FSearch"] = iAuxItemClassID;
                                        dr["FAttrName"] = strAttrName;
                                        dtTemp.Rows.Add(dr);
                                    }
                                    continue;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Log.Write("HaveRelationAuxID 异常：" + ex.Message);
            }
            return blnHave;
        }


        /// <summary>
        /// Appends the class name and ';' only when the class had no match, so the builder ends up
        /// listing unmatched classes, e.g. "Color;Size;" for two of them; a class without a
        /// t_ItemClass row adds nothing.
        /// </summary>
        private static void WriteAuxProp(bool bHaveRelationAuxID, int iAuxItemClassID, ref StringBuilder sbAuxPropString)
        {
            if (!bHaveRelationAuxID)
            {
                DataTable dt = null;
                try
                {
                    string strSql = string.Empty;
                    strSql = @"SELECT FName FROM t_ItemClass WHERE FItemClassID=" + iAuxItemClassID;
                    dt = MidData.ExecuteDt(strSql);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sbAuxPropString.Append(dt.Rows[0]["FName"].ToString());
                        sbAuxPropString.Append(";");
                    }
                }
                catch (Exception ex)
                {

                    Log.Write("WriteAuxProp 异常：" + ex.Message);
                }
            }
        }


        /// <summary>
        /// Resolves the ERP auxiliary property ID for one order line. iAuxType 3 checks the class
        /// itself; any other type checks each sub-class listed in t_ItemPropDesc. strAuxProps
        /// returns the names of classes with no matching web property, and an ID is looked up only
        /// when the check succeeded and that list is empty: by value name for type 3, otherwise by
        /// one column per sub-class in t_Item_&lt;class&gt;.
        /// </summary>
        public static bool HaveRelationAuxID(WebshopToStorage storage, string[] arrProp,
            int iAuxItemClassID, int iAuxType, long? lCID,
            ref int iAuxPropID, ref string strAuxProps,
            string strMaterilCode, long? lNumIID, string strFTID, int iEntryid)
        {
            bool bHaveRelationAuxID = false;
            DataTable dt = null;
            StringBuilder sbAuxPropString = new StringBuilder();
            StringBuilder sbIDList = new StringBuilder();
            string strSingleAttrCode = string.Empty;
            // dtTemp collects (FSearch, FAttrName) pairs from the private overload, which adds
            // rows by these two column names, so both typed columns are created first.
            DataTable dtTemp = new DataTable();
            DataColumn dcSearch = new DataColumn();
            dcSearch.DataType = System.Type.GetType("System.Int32");
            dcSearch.ColumnName = "FSearch";
            DataColumn dcName = new DataColumn();
            dcName.DataType = System.Type.GetType("System.String");
            dcName.ColumnName = "FAttrName";
            dtTemp.Columns.Add(dcSearch);
            dtTemp.Columns.Add(dcName);
            try
            {

                if (iAuxType == 3)
                {
                    //单属性辅助属性
                    bHaveRelationAuxID = HaveRelationAuxID(storage,
                        arrProp, lCID, iAuxItemClassID, ref iAuxPropID,
                        strMaterilCode, ref strSingleAttrCode, ref dtTemp, iAuxType);
                    WriteAuxProp(bHaveRelationAuxID, iAuxItemClassID,
                        ref sbAuxPropString);
                }
                else
                {
                    //多属性

                    string strSql = string.Empty;
                    // Each FSearch value of the class in t_ItemPropDesc names a sub-class that is
                    // checked on its own with the private overload.
                    strSql = @"SELECT FSearch FROM t_ItemPropDesc WHERE FItemClassID=" + iAuxItemClassID;
                    dt = MidData.ExecuteDt(strSql);
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        int iAttrCodeCount = dt.Rows.Count;
                        // sbIDList becomes the sub-class IDs joined by commas, e.g. "3001,3002",
                        // for the IN list of GetMutilAuxTable.
                        for (int i = 0; i < iAttrCodeCount; i++)
                        {

                            string strSearch = dt.Rows[i]["FSearch"].ToString();
                            sbIDList.Append(strSearch);
                            if (i != iAttrCodeCount - 1)
                            {
                                sbIDList.Append(",");
                            }
                            // bHaveRelationAuxID is overwritten on every pass, so after the loop
                            // it holds the result for the last sub-class only; unmatched earlier
                            // sub-classes still show up through strAuxProps.
                            bHaveRelationAuxID = HaveRelationAuxID(storage,
                                arrProp, lCID, int.Parse(strSearch), ref iAuxPropID,
                                strMaterilCode, ref strSingleAttrCode, ref dtTemp, iAuxType);

                            WriteAuxProp(bHaveRelationAuxID, int.Parse(strSearch),
                                ref sbAuxPropString);
                        }
                    }
                }



                strAuxProps = sbAuxPropString.ToString();
                // Both must hold: the last check matched and no class name was written to
                // strAuxProps.
                if (bHaveRelationAuxID && string.IsNullOrEmpty(strAuxProps.Trim()))
                {
                    if (iAuxType == 3)
                    {
                        iAuxPropID = GetSingleAuxID(iAuxItemClassID, strSingleAttrCode, lNumIID, strFTID, iEntryid);
                    }
                    else
                    {
                        // GetMutilAuxTable returns the SQL column name of each sub-class listed in
                        // sbIDList.
                        DataTable dtMutilAuxTable = GetMutilAuxTable(iAuxItemClassID, sbIDList.ToString());
                        StringBuilder sbSql = new StringBuilder();
                        // The table name comes from the class ID, e.g. class 3005 gives
                        // t_Item_3005, and WHERE 1=1 lets every column test be appended with a
                        // leading AND.
                        string strFrom = "t_Item_" + iAuxItemClassID.ToString();
                        sbSql.Append("SELECT FItemID FROM " + strFrom);
                        sbSql.Append(" WHERE 1=1" );
                        if (dtMutilAuxTable != null && dtMutilAuxTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtMutilAuxTable.Rows.Count; j++)
                            {
                                string strColumnName = dtMutilAuxTable.Rows[j]["FSQLColumnName"].ToString();
                                string strSearch = dtMutilAuxTable.Rows[j]["FSearch"].ToString();
                                // Column tests are added only when the private overload collected
                                // at least one pair; each value is the ERP attribute name that
                                // GetRelationAuxName finds in the order line's SKU text for that
                                // sub-class.
                                if (dtTemp.Rows.Count > 0)
                                {
                                    sbSql.Append(" AND " + strColumnName + "='" + EscapeSql(GetRelationAuxName(lNumIID, strFTID, strSearch, iEntryid)) + "'");
                                }
                            }
                        }

                        DataTable dtAuxPropID = new DataTable();
                        dtAuxPropID = MidData.ExecuteDt(sbSql.ToString());
                        if (dtAuxPropID != null && dtAuxPropID.Rows.Count > 0)
                        {
                            // The first matching FItemID is taken; when nothing matches,
                            // iAuxPropID keeps the value the caller passed in.
                            iAuxPropID = int.Parse(dtAuxPropID.Rows[0]["FItemID"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("HaveRelationAuxID 异常：" + ex.Message);
            }
            return bHaveRelationAuxID;
        }

        /// <summary>
        /// Returns the ERP attribute name one order line uses for a sub-class: it loads the
        /// sub-class's mappings, reads the line's FSkuPropertiesName, and returns FAttrName of the
        /// first mapping whose "type:name" text occurs in it. E.g. SKU text "Color:Red;Size:L" with
        /// a mapping Size / L contains "Size:L" and matches.
        /// </summary>
        private static string GetRelationAuxName(long? lNumIID, string strFTID, string strSearch, int iEntryID)
        {
            DataTable dt = null;
            DataTable dtOrder = null;
            string strSKU = string.Empty;
            try
            {
                string strSql = "SELECT FWebAttrType,FWebAttrName,FAttrName FROM IC_GoodsToMaterielAttr WHERE FAttrType=" + strSearch;
                dt = MidData.ExecuteDt(strSql);
                strSql = string.Format(@"SELECT TOP 1 FSkuPropertiesName FROM IC_Weborder WHERE FTradeID={0} AND FNumIID={1} AND FEntryID={2}", long.Parse(strFTID), lNumIID, iEntryID);
                dtOrder = MidData.ExecuteDt(strSql);
                // Rows[0] throws when the order line is missing; the catch logs it and the empty
                // string below is returned, as it is when no mapping matches.
                strSKU = dtOrder.Rows[0]["FSkuPropertiesName"].ToString();
                foreach (DataRow dr in dt.Rows)
                {
                    if (strSKU.Contains(dr["FWebAttrType"].ToString() + ":" + dr["FWebAttrName"].ToString()))
                    {
                        return dr["FAttrName"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetRelationAuxName 异常：" + ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the SQL column name and FSearch of each descriptor of the class whose FSearch is
        /// in the comma list strWhere; the list goes into the SQL as given, so it must already be a
        /// list of numbers. Null on failure.
        /// </summary>
        public static DataTable GetMutilAuxTable(int iAuxItemClassID, string strWhere)
        {
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                strSql = @"SELECT FSQLColumnName,FSearch FROM t_ItemPropDesc WHERE FSearch IN (" + strWhere + @") AND FItemClassID=" + iAuxItemClassID;
                dt = MidData.ExecuteDt(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("GetMutilAuxTable 异常：" + ex.Message);
            }
            return dt;
        }




        /// <summary>
        /// Formats a property and value as "PropName:ValueName;" from the attribute tables for the
        /// category, or returns empty when the pair is unknown; the third HaveRelationAuxID
        /// overload appends this text to its error list.
        /// </summary>
        public static string GetWebAttrNameAndValue(long lPID, long lVID, long lCID)
        {
            string strReturnValue = string.Empty;
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                strSql = @"SELECT IC_WebAttrName.FPropName,IC_WebAttrValue.FName
                            FROM IC_WebAttrName INNER JOIN IC_WebAttrValue
                                ON IC_WebAttrName.FPID=IC_WebAttrValue.FPID
                                    AND IC_WebAttrName.FCID=IC_WebAttrValue.FCID
                                        WHERE IC_WebAttrName.FPID=" + lPID + " AND IC_WebAttrValue.FVID=" + lVID + " AND IC_WebAttrName.FCID=" + lCID;
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strReturnValue = dt.Rows[0]["FPropName"].ToString() + ":" + dt.Rows[0]["FName"].ToString() + ";";
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetWebAttrNameAndValue 异常：" + ex.Message);
            }
            return strReturnValue;
        }
        /// <summary>
        /// Works out the auxiliary property ID from the item's "pid:vid" properties alone. Each
        /// pair is matched to an ERP attribute through the web attribute tables for the material
        /// and shop; a single matched pair resolves by code in that pair's class, several resolve
        /// through the t_Item_&lt;class&gt; columns. The result is true only when a non-zero ID was
        /// found, and sbErrorSKU collects readable names of the pairs examined.
        /// </summary>
        public static bool HaveRelationAuxID(WebshopToStorage storage, string[] arrProp,
            long? lCID, int iAuxItemClassID, ref int iAuxPropID, ref StringBuilder sbErrorSKU,
            string strMaterilCode)
        {
            int iSearch = 0;
            string[] arrTemp = null;
            bool bResult = false;
            DataTable dt = null;
            StringBuilder sbIDList = new StringBuilder();
            string strSingleAttrCode = string.Empty;
            DataTable dtTemp = new DataTable();
            DataColumn dcSearch = new DataColumn();
            dcSearch.DataType = System.Type.GetType("System.Int32");
            dcSearch.ColumnName = "FSearch";
            DataColumn dcName = new DataColumn();
            dcName.DataType = System.Type.GetType("System.String");
            dcName.ColumnName = "FAttrName";
            dtTemp.Columns.Add(dcSearch);
            dtTemp.Columns.Add(dcName);
            try
            {
                string strSql = string.Empty;
                //取该商品关联过的辅助属性名与对应的属性值
                //如果是一个，就认为是单辅助属性
                //如果是多个，就认为是多辅助属性
                for (int i = 0; i < arrProp.Length; i++)
                {
                    // Each entry must be "pid:vid" with two numeric parts; otherwise the index or
                    // long.Parse throws into the catch and false is returned.
                    arrTemp = arrProp[i].Split(':');
                    strSql = @"SELECT IC_GoodsToMaterielAttr.FAttrType AS FSearch,IC_GoodsToMaterielAttr.FAttrCode AS FAttrCode,
                                 IC_GoodsToMaterielAttr.FAttrName AS FAttrName,IC_WebAttrName.FPropName,IC_WebAttrValue.FName AS FName
                                    FROM IC_GoodsToMaterielAttr INNER JOIN IC_WebAttrName
                                        ON IC_GoodsToMaterielAttr.FWebAttrType=IC_WebAttrName.FPropName
                                            INNER JOIN ic_webattrvalue
                                                ON IC_GoodsToMaterielAttr.FWebAttrName=IC_WebAttrValue.FName 
                                                    AND IC_WebAttrName.FPID=IC_WebAttrValue.FPID
                                                        AND IC_WebAttrName.FCID=IC_WebAttrValue.FCID
                                                            WHERE IC_WebAttrName.FPID=" + long.Parse(arrTemp[0]) + " AND IC_WebAttrValue.FVID=" + long.Parse(arrTemp[1]) + " AND IC_WebAttrName.FCID=" + lCID
                        + " AND IC_GoodsToMaterielAttr.FMaterielCode='" + EscapeSql(strMaterilCode) + "' AND IC_GoodsToMaterielAttr.FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
                    dt = MidData.ExecuteDt(strSql);

                    // The readable pair is appended before the mapping is checked, so when the
                    // loop stops early the last pair in sbErrorSKU is the unmatched one.
                    sbErrorSKU.Append(GetWebAttrNameAndValue(long.Parse(arrTemp[0]), long.Parse(arrTemp[1]), long.Parse(lCID.ToString())));
                    if (dt.Rows.Count == 0)
                    {
                        // Stops at the first pair without a mapping; pairs matched before it stay
                        // in dtTemp and are still used below.
                        break;
                    }

                    iSearch = int.Parse(dt.Rows[0]["FSearch"].ToString());
                    strSingleAttrCode = dt.Rows[0]["FAttrCode"].ToString();
                    DataRow dr = dtTemp.NewRow();
                    dr["FSearch"] = iSearch;
                    dr["FAttrName"] = dt.Rows[0]["FAttrName"].ToString();
                    dtTemp.Rows.Add(dr);
                    // IDs are joined in arrProp order, e.g. three properties mapped to 3001, 3002
                    // and 3003 give "3001,3002,3003".
                    sbIDList.Append(iSearch.ToString());
                    if (i != arrProp.Length - 1)
                    {
                        sbIDList.Append(",");
                    }


                }


                if (dtTemp != null && dtTemp.Rows.Count > 0)
                {
                    // With one pair, iSearch and strSingleAttrCode still hold that pair's class
                    // and code, so GetSingleAuxID searches that class by FNumber rather than
                    // iAuxItemClassID.
                    if (dtTemp.Rows.Count == 1)
                    {
                        iAuxPropID = GetSingleAuxID(iSearch, strSingleAttrCode);
                    }
                    else
                    {
                        DataTable dtMutilAuxTable = GetMutilAuxTable(iAuxItemClassID, sbIDList.ToString());
                        StringBuilder sbSql = new StringBuilder();
                        string strFrom = "t_Item_" + iAuxItemClassID.ToString();
                        sbSql.Append("SELECT FItemID FROM " + strFrom);
                        sbSql.Append(" WHERE 1=1");
                        if (dtMutilAuxTable != null && dtMutilAuxTable.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtMutilAuxTable.Rows.Count; i++)
                            {
                                string strColumnName = dtMutilAuxTable.Rows[i]["FSQLColumnName"].ToString();
                                string strSearch = dtMutilAuxTable.Rows[i]["FSearch"].ToString();
                                // Each descriptor column is compared with the attribute name
                                // collected for the same FSearch, via GetSearchString; a
                                // descriptor with no collected pair is compared with ''.
                                sbSql.Append(" AND " + strColumnName + "='" + EscapeSql(GetSearchString(dtTemp, strSearch)) + "'");
                            }
                        }

                        DataTable dtAuxPropID = new DataTable();
                        dtAuxPropID = MidData.ExecuteDt(sbSql.ToString());
                        if (dtAuxPropID != null && dtAuxPropID.Rows.Count > 0)
                        {
                            iAuxPropID = int.Parse(dtAuxPropID.Rows[0]["FItemID"].ToString());
                        }
                    }
                    bResult = iAuxPropID != 0;//找到辅助属性内码才算有对应
                }



            }
            catch (Exception ex)
            {

                Log.Write("HaveRelationAuxID 异常：" + ex.Message);
            }
            return bResult;
        }


        /// <summary>
        /// Upserts attribute names keyed by category and property ID with explicit SqlParameters;
        /// the whole loop shares one try, so the first failing name stops the rest.
        /// </summary>
        public static void GetWebAttrName(List<WebAttrName> lstWebAttrName)
        {
            try
            {
                if (lstWebAttrName != null && lstWebAttrName.Count > 0)
                {
                    string strInsert = string.Empty;
                    string strUpdate = string.Empty;
                    string strSql = string.Empty;

                    foreach (WebAttrName webAttrName in lstWebAttrName)
                    {
                        strInsert = @"INSERT INTO [IC_WebAttrName]([FCid],[FPid],[FPropname])
                                                   VALUES (@cid,@pid,@prop_name)";
                        strUpdate = @"UPDATE [IC_WebAttrName] 
                                               SET [FPropname]=@prop_name 
                                                WHERE [FCid]=@cid AND [FPid]=@pid";
                        strSql = @"IF NOT EXISTS (SELECT TOP 1 1 FROM IC_WebAttrName WHERE [FCid]=@cid AND [FPid]=@pid)  BEGIN {0} END ELSE BEGIN {1} END";

                        #region sql参数：

                        List<SqlParameter> paraList = new List<SqlParameter>();
                        paraList.Add(new SqlParameter("@cid", webAttrName.Cid));
                        paraList.Add(new SqlParameter("@pid", webAttrName.Pid));
                        paraList.Add(new SqlParameter("@prop_name", webAttrName.Prop_name));

                        #endregion

                        MidData.ExecuteSql(string.Format(strSql, strInsert, strUpdate), paraList.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetWebAttrName 异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Upserts attribute values keyed by category, property and value ID. The try is inside the
        /// loop, so a failing value is logged and the next one is still written; a null list makes
        /// the foreach throw outside any try.
        /// </summary>
        public static void GetWebAttrValue(List<Top.Api.Domain.PropValue> lstPropValue)
        {

            Parser parser = new Parser();
            string strInsert = string.Empty;
            string strUpdate = string.Empty;
            string strSql = string.Empty;

            foreach (Top.Api.Domain.PropValue propValue in lstPropValue)
            {
                try
                {
                    strInsert = @"INSERT INTO [IC_WebAttrValue]([FCid],[FPid],[FVid],[FName],[FNameAlias],[FIsParent],[FStatus],[FSortOrder])
                                                VALUES(@Cid,@Pid,@Vid,@Name,@NameAlias,@IsParent,@Status,@SortOrder)";


                    strUpdate = @"UPDATE [IC_WebAttrValue] 
                                                   SET [FName]=@Name,
                                                       [FNameAlias]=@NameAlias,
                                                       [FIsParent]=@IsParent,
                                                       [FStatus]=@Status,
                                                       [FSortOrder]=@SortOrder
                                                 WHERE [FCid]=@Cid AND [FPid]=@Pid AND [FVid]=@Vid";

                    strSql = @"IF NOT EXISTS (SELECT TOP 1 1 FROM IC_WebAttrValue WHERE [FCid]=@Cid AND [FPid]=@Pid AND [FVid]=@Vid)
                                                BEGIN {0} END ELSE BEGIN {1} END";

                    MidData.ExecuteSql(string.Format(strSql, strInsert, strUpdate), parser.ConvertToParams(propValue));
                }
                catch (Exception ex)
                {

                    Log.Write("GetWebAttrValue 异常：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Upserts shop categories keyed by shop and category ID, one batch per item; a failure is
        /// logged and the loop moves on to the next item.
        /// </summary>
        public static void GetWebshopGoodsCatalog(List<WebshopGoodsCatalog> lstWebshopGoodsCatalog)
        {
            string strInsert = string.Empty;
            string strUpdate = string.Empty;
            string strSql = string.Empty;

            foreach (WebshopGoodsCatalog webshopGoodsCatalog in lstWebshopGoodsCatalog)
            {
                try
                {
                    strInsert = @"INSERT INTO [IC_WebshopGoodCatalog]([FWebshopID],[FCid],[FCatname]) 
                                            VALUES(@webshopID,@cid,@cat_name)";

                    strUpdate = @"UPDATE [IC_WebshopGoodCatalog] 
                                               SET [FCatname]=@cat_name 
                                             WHERE [FWebshopID]=@webshopID AND [FCid]=@cid";

                    strSql = @"IF NOT EXISTS (SELECT TOP 1 1 FROM [IC_WebshopGoodCatalog] 
                                                        WHERE [FWebshopID]=@webshopID AND [FCid]=@cid) 
                                                        BEGIN {0} END ELSE BEGIN {1} END ";
                    #region sql参数：
                    List<SqlParameter> paraList = new List<SqlParameter>();
                    paraList.Add(new SqlParameter("@webshopID", webshopGoodsCatalog.WebshopID));
                    paraList.Add(new SqlParameter("@cid", webshopGoodsCatalog.Cid));
                    paraList.Add(new SqlParameter("@cat_name", webshopGoodsCatalog.Cat_name));

                    #endregion
                    MidData.ExecuteSql(string.Format(strSql, strInsert, strUpdate), paraList.ToArray());
                }
                catch (Exception ex)
                {

                    Log.Write("GetWebshopGoodsCatalog 异常：" + ex.Message);
                    continue;
                }
            }
        }


        /// <summary>
        /// 获取当前店铺使用的所有商品类目
        /// </summary>
        /// <param name="storage"></param>
        /// <returns></returns>
        public static List<long> GetALLGoodsCID(WebshopToStorage storage)
        {
            // Lists the category IDs stored for the shop, in the order the query returns them; a
            // parse or query failure logs and returns whatever was collected up to that point.
            List<long> lstALLCID = new List<long>();
            try
            {
                string strSql = @"select [FCid] from [IC_WebshopGoodCatalog] where [FWebshopID]='" + EscapeSql(storage.WebshopID) + "'";
                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        lstALLCID.Add(long.Parse(row.ItemArray[0].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetALLGoodsCID 异常：" + ex.Message);
            }

            return lstALLCID;
        }

        public static void GetOnSaleWebshopGoodsAttr(WebshopGoods webshopGoods, List<Top.Api.Domain.Sku> lstSku,
            List<WebshopGoodsCatalog> lstCat, List<WebAttrName> lstAttrName,
            List<Top.Api.Domain.PropValue> lstAttrValue)
        {
            // Collects upsert statements for one goods item, its SKUs, the categories whose ID or
            // parent ID equals the item's CID2, and the attribute names and values, each keyed by
            // statement text + "|*|" + the row's natural key.
            Dictionary<string, object> dictSql = new Dictionary<string, object>();
            Parser parser = new Parser();
            // ContainsKey is checked before every Add because Dictionary.Add throws on a duplicate
            // key; the natural key after |*| lets one statement text appear once per distinct row.
            if (!dictSql.ContainsKey(GetWebshopGoodsStrSql() + "|*|" + webshopGoods.CID2 + ":" + webshopGoods.Numiid))
            {
                dictSql.Add(GetWebshopGoodsStrSql() + "|*|" + webshopGoods.CID2 + ":" + webshopGoods.Numiid, parser.ConvertToParams(webshopGoods));
            }
            if (lstSku != null && lstSku.Count > 0)
            {
                foreach (Top.Api.Domain.Sku sku in lstSku)
                {
                    if (!dictSql.ContainsKey(GetSkuStrSql() + "|*|" + sku.NumIid + ":" + sku.SkuId))
                    {
                        dictSql.Add(GetSkuStrSql() + "|*|" + sku.NumIid + ":" + sku.SkuId, parser.ConvertToParams(sku));
                    }
                }
            }
            // ToList never returns null, so only the count test decides whether categories are
            // processed; lstCat itself must not be null.
            List<WebshopGoodsCatalog> lstt = lstCat.Where(c => c.Cid == webshopGoods.CID2 || c.ParentCid == webshopGoods.CID2).ToList();
            if (lstt != null && lstt.Count > 0)
            {
                foreach (WebshopGoodsCatalog catalog in lstt)
                {
                    if (!dictSql.ContainsKey(GetGoodsCatalog() + "|*|" + catalog.WebshopID + ":" + catalog.Cid))
                    {
                        dictSql.Add(GetGoodsCatalog() + "|*|" + catalog.WebshopID + ":" + catalog.Cid, parser.ConvertToParams(catalog));
                    }
                    // Names and values are not filtered by category, and the ContainsKey checks
                    // keep them from being added again for each further matching category.
                    if (lstAttrName != null && lstAttrName.Count > 0)
                    {
                        foreach (WebAttrName attrName in lstAttrName)
                        {
                            if (!dictSql.ContainsKey(GetAttrName() + "|*|" + attrName.Cid + ":" + attrName.Pid))
                            {
                                dictSql.Add(GetAttrName() + "|*|" + attrName.Cid + ":" + attrName.Pid, parser.ConvertToParams(attrName));
                            }
                        }
                    }
                    if (lstAttrValue != null && lstAttrValue.Count > 0)
                    {
                        foreach (Top.Api.Domain.PropValue attrValue in lstAttrValue)
                        {
                            if (!dictSql.ContainsKey(GetAttrValue() + "|*|" + attrValue.Cid + ":" + attrValue.Pid + ":" + attrValue.Vid))
                            {
                                dictSql.Add(GetAttrValue() + "|*|" + attrValue.Cid + ":" + attrValue.Pid + ":" + attrValue.Vid, parser.ConvertToParams(attrValue));
                            }
                        }
                    }
                }
            }

            if (dictSql.Count > 0)
            {
                dictSql.Clear();
            }
        }


        /// <summary>
        /// Same goods upsert as in GetOnSaleWebshopGoods but without the FIsDisplay column, wrapped
        /// in ANSI_WARNINGS OFF/ON so oversized text is truncated rather than rejected; it uses the
        /// same parameter names as that statement.
        /// </summary>
        private static string GetWebshopGoodsStrSql()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SET ANSI_WARNINGS OFF ");
            strSql.Append(@"IF NOT EXISTS (SELECT TOP 1 1 FROM [IC_WebshopGoods] WHERE  [FCID2]=@cID2 AND [FNumIID]=@numiid and [FWebshopID]=@webshopID) ");
            strSql.Append(" BEGIN ");
            strSql.Append(@" INSERT INTO [IC_WebshopGoods]([FDetailURL],[FNumIID],[FTitle],[FNick],[FType],[FPropsName],[FPromotedService],[FCID2],
                                                     [FSellerCIDs],[FProps],[FInputPIDs],[FInputStr],[FDesc],[FNum],[FValidThru],[FListTime],[FDelistTime],[FStuffStatus],
                                                     [FPrice],[FPostFee],[FExpressFee],[FEmsFee],[FHasDiscount],[FFreightPayer],[FHasInvoice],[FHasWarranty],[FHasShowcase],
                                                     [FModifiedTime],[FIncrement],[FApproveStatus],[FPostageID],[FProductID],[FAuctionPoint],[FPropertyAlias],[FOuterID],
                                                     [FIsVirtual],[FIsTaobao],[FIsEx],[FIsTiming], [FIs_3D],[FScore],[FVolume],[FOneStation],[FSecondKill],[FAuto_fill],
                                                     [FViolation],[FCreatedTime],[FIsPrepay],[FWapDesc],[FWapDetailURL],[FCodPostageID],[FSellPromise],[FWebshopID])
                                             VALUES (@detailURL,@numiid,@title,@nick,@type,@propsName,@promotedService,@cID2,
                                                     @sellerCIDs,@props,@inputPIDs,@inputStr,@desc,@num,@validthru,@listTime,@delistTime,@stuffStatus,
                                                     @price,@postFee,@expressFee,@emsFee,@hasDiscount,@freightPayer,@hasInvoice,@hasWarranty,@hasShowCase,
                                                     @modifiedTime,@increment,@approveStatus,@postageID,@productID,@auctionPoint,@propertyAlias,@outerID,
                                                     @isVirtual,@isTaobao,@isEx,@isTiming, @is3d,@score,@volume,@oneStation,@secondKill,@autofill,
                                                     @violation,@createdTime,@isPrepay,@wapDesc,@wapDetailURL,@codPostageID,@sellPromise,@webshopID)");
            strSql.Append("  END");
            strSql.Append(" ELSE BEGIN ");
            strSql.Append(@" UPDATE [IC_WebshopGoods] 
                                               SET   [FDetailURL]=@detailURL,[FTitle]=@title,[FNick]=@nick,[FType]=@type,[FPropsName]=@propsName,
                                                         [FPromotedService]=@promotedService,[FSellerCIDs]=@sellerCIDs,[FProps]=@props,
                                                         [FInputPIDs]=@inputPIDs,[FInputStr]=@inputStr,[FDesc]=@desc,[FNum]=@num,[FValidThru]=@validthru,
                                                         [FListTime]=@listTime,[FDelistTime]=@delistTime,[FStuffStatus]=@stuffStatus,
                                                         [FPrice]= @price,[FPostFee]=@postFee,[FExpressFee]=@expressFee,[FEmsFee]=@emsFee,[FHasDiscount]=@hasDiscount,
                                                         [FFreightPayer]=@freightPayer,[FHasInvoice]=@hasInvoice,[FHasWarranty]=@hasWarranty,[FHasShowcase]=@hasShowcase,
                                                         [FModifiedTime]=@modifiedTime,[FIncrement]=@increment,[FApproveStatus]=@approveStatus,[FPostageID]=@postageID,
                                                         [FProductID]=@productID,[FAuctionPoint]=@auctionPoint,[FPropertyAlias]=@propertyAlias,[FOuterID]=@outerID,
                                                         [FIsVirtual]=@isVirtual,[FIsTaobao]=@isTaobao,[FIsEx]=@isEx,[FIsTiming]=@isTiming, [FIs_3D]=@is3d,[FScore]=@score,
                                                         [FVolume]=@volume,[FOneStation]=@oneStation,[FSecondKill]=@secondKill,[FAuto_fill]=@autofill,
                                                         [FViolation]=@violation,[FCreatedTime]=@createdTime,[FIsPrepay]=@isPrepay,[FWapDesc]=@wapDesc,
                                                         [FWapDetailURL]=@wapDetailURL,[FCodPostageID]=@codPostageID,[FSellPromise]=@sellPromise
                                                WHERE [FCID2]=@cID2 AND [FNumIID]=@numiid and [FWebshopID]=@webshopID");
            strSql.Append(" END");
            strSql.Append(" SET ANSI_WARNINGS ON");
            return strSql.ToString();
        }

        /// <summary>
        /// SKU upsert keyed by SKU and item ID, matching GetSku but without the FSKUName column.
        /// </summary>
        private static string GetSkuStrSql()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" IF NOT EXISTS (SELECT TOP 1 1 FROM  [IC_Sku]   WHERE [FSkuID]=@SkuId AND [FNumIID]=@NumIid)");
            strSql.Append("  BEGIN ");
            strSql.Append(@" INSERT INTO [IC_Sku]( [FSkuID], [FNumIID],[FProperties],[FQuantity],[FPrice],[FOuterID],[FCreatedTime], [FModifiedTime], [FStatus])
                                                                                             VALUES (@SkuId,@NumIid,@Properties,@Quantity,@Price,@OuterId,@Created,@Modified,@Status)");
            strSql.Append("   END");
            strSql.Append(" ELSE BEGIN ");
            strSql.Append(@" UPDATE [IC_Sku]       
                                                                               SET [FSkuID]=@SkuId, [FProperties]=@Properties,[FQuantity]=@Quantity, [FPrice]=@Price,
                                                                                      [FOuterID]=@OuterId,[FCreatedTime]=@Created, [FModifiedTime]=@Modified, [FStatus]=@Status
                                                WHERE [FSkuID]=@SkuId AND [FNumIID]=@NumIid");
            strSql.Append(" END");
            return strSql.ToString();
        }

        private static string GetGoodsCatalog()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"IF NOT EXISTS (SELECT TOP 1 1 FROM [IC_WebshopGoodCatalog] 
                                                        WHERE [FWebshopID]=@webshopID AND [FCid]=@cid) ");
            strSql.Append("  BEGIN ");
            strSql.Append(@" INSERT INTO [IC_WebshopGoodCatalog]([FWebshopID],[FCid],[FCatname]) 
                                            VALUES(@webshopID,@cid,@catName)");
            strSql.Append(" END ");
            strSql.Append(" ELSE BEGIN");
            strSql.Append(@" UPDATE [IC_WebshopGoodCatalog] 
                                               SET [FCatName]=@catName 
                                             WHERE [FWebshopID]=@webshopID AND [FCid]=@cid");
            strSql.Append(" END");
            return strSql.ToString();
        }

        private static string GetAttrName()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" IF NOT EXISTS (SELECT TOP 1 1 FROM IC_WebAttrName WHERE [FCid]=@cid AND [FPid]=@pid) ");
            strSql.Append("  BEGIN ");
            strSql.Append(@" INSERT INTO [IC_WebAttrName]([FCid],[FPid],[FPropName])
                                                   VALUES (@cid,@pid,@PropName)");
            strSql.Append("  END");
            strSql.Append("  ELSE BEGIN ");
            strSql.Append(@" UPDATE [IC_WebAttrName] 
                                               SET [FPropName]=@PropName 
                                                WHERE [FCid]=@Cid AND [FPid]=@Pid");
            strSql.Append(" END");
            return strSql.ToString();
        }

        /// <summary>
        /// Attribute value upsert keyed by category, property and value ID, the same statement
        /// GetWebAttrValue builds per item.
        /// </summary>
        private static string GetAttrValue()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" IF NOT EXISTS (SELECT TOP 1 1 FROM IC_WebAttrValue WHERE [FCid]=@Cid AND [FPid]=@Pid AND [FVid]=@Vid) ");
            strSql.Append(" BEGIN");
            strSql.Append(@" INSERT INTO [IC_WebAttrValue]([FCid],[FPid],[FVid],[FName],[FNameAlias],[FIsParent],[FStatus],[FSortOrder])
                                                VALUES(@Cid,@Pid,@Vid,@Name,@NameAlias,@IsParent,@Status,@SortOrder)");
            strSql.Append(" END ");
            strSql.Append(" ELSE BEGIN");
            strSql.Append(@" UPDATE [IC_WebAttrValue] 
                                                   SET [FName]=@Name,
                                                       [FNameAlias]=@NameAlias,
                                                       [FIsParent]=@IsParent,
                                                       [FStatus]=@Status,
                                                       [FSortOrder]=@SortOrder
                                                 WHERE [FCid]=@Cid AND [FPid]=@Pid AND [FVid]=@Vid");
            strSql.Append(" END");
            return strSql.ToString();
        }
        #endregion  测试链接，将FIsTested改为1

        /// <summary>
        ///  测试链接，将FIsTested改为1
        /// </summary>
        /// <param name="strFWebShopID">测试成功的店铺ID</param>


        public static void UpdateIsTestedValue(string strFWebShopID)
        {

            try
            {
                string strSql = string.Empty;
                // Sets FISTESTED to 1 for the shop after a successful connection test;
                // GetKeyAndSecret() only lists shops whose value is -1, so a marked shop leaves
                // that list.
                strSql = @"UPDATE IC_WebshopToStorage SET FISTESTED=1 WHERE FWebshopID='" + EscapeSql(strFWebShopID) + "'";
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("UpdateIsTestedValue 异常：" + ex.Message);
            }

        }

        #region 同步订单

        #region 更新网上订单到ERP的表IC_Web2ERPOrders、IC_Web2ERPOrdersEntry开始
        /// <summary>
        /// 更新首次转换到ERP的各个字段
        /// </summary>
        public static void UpdateWeborderFieldToERP()
        {
            try
            {
                string strSql = string.Empty;
                // Runs only while IC_WeborderField is empty, seeding it once from
                // information_schema: IC_Weborder columns get FType 0 and IC_Trade columns FType
                // 1, FID excluded. FFieldType maps nvarchar to 0; int, decimal, numeric and bit to
                // 1; datetime to 2; any other type to NULL. UNION removes only fully identical
                // rows, and rows from the two tables differ in FType.
                strSql = @"IF NOT EXISTS(SELECT 1 FROM IC_WeborderField) BEGIN                 
                    CREATE TABLE #DATA(
	                    FFieldName VARCHAR(50) NULL,
                        FFieldType INT NULL,
	                    FType INT NULL
                    )
                    INSERT INTO #DATA(FFieldName,FFieldType,FType)
                    SELECT column_name,
		            CASE 
		            WHEN data_type='nvarchar' THEN 0 
                    WHEN data_type='int' OR data_type='decimal' OR data_type='numeric' OR data_type='bit' THEN 1
		            WHEN data_type='datetime' THEN 2
		            END
                    AS field_type,0 AS type FROM information_schema.columns WHERE TABLE_NAME='IC_Weborder' AND  COLUMN_NAME <> 'FID'
                    UNION
                    SELECT column_name,
		                    CASE  
		                    WHEN data_type='nvarchar' THEN 0 
                            WHEN data_type='int' OR data_type='decimal' OR data_type='numeric' OR data_type='bit' THEN 1
		                    WHEN data_type='datetime' THEN 2
		                    END
                    AS field_type,1 AS type FROM information_schema.columns WHERE TABLE_NAME='IC_Trade' AND  COLUMN_NAME <> 'FID'
                    INSERT INTO IC_WeborderField(FFieldName,FFieldType,FType) SELECT FFieldName,FFieldType,FType FROM #DATA
                    DROP TABLE #DATA
                    END";
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {
                Log.Write("UpdateWeborderFieldToERP 异常：" + ex.Message);
            }

        }

        public static int GetMaxTradeID()
        {
            int iReturnValue = 1;
            string strSql = string.Empty;
            DataTable dt = null;
            // MAX(FID)+1 is NULL on an empty IC_Trade, which reads back as an empty string and
            // keeps the default 1; e.g. a highest FID of 41 returns 42. Errors also return 1.
            strSql = @"SELECT MAX(FID)+1 AS FID FROM IC_Trade";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    iReturnValue = string.IsNullOrEmpty(dt.Rows[0]["FID"].ToString()) ? iReturnValue : int.Parse(dt.Rows[0]["FID"].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetMaxTradeID 异常：" + ex.Message);
            }
            return iReturnValue;
        }
        /// <summary>
        /// 保存交易信息至数据库
        /// </summary>
        /// <param name="lstTrades">交易对象队列</param>
        public static void UpdateTradeAndOrdersToERP(WebshopToStorage storage,
            List<Trade> lstTrades, ref List<Trade> lstConvertTrades, int iPageNo, int iPageSize)
        {
            try
            {
                int iResult = 0;
                // lstConvertTrades starts as a copy of all trades; a trade whose batch returns 0
                // is removed from it, so the caller gets back only trades whose batch returned
                // non-zero.
                lstConvertTrades = new List<Trade>(lstTrades);
                string strInsert = string.Empty;
                string strUpdate = string.Empty;
                string strInsertOrder = string.Empty;
                string strUpdateOrder = string.Empty;

                string strSql = string.Empty;
                string strSqlOrder = string.Empty;
                Dictionary<string, object> dictTradeSql;
                int iEntryID;
                foreach (Trade trade in lstTrades)
                {
                    #region 创建Trade数据表：SQL
                    #region
                    strInsert = @"INSERT INTO [IC_Trade] ([FEndTime],[FBuyercodFee],[FSellerCodFee],[FExpressagencyFee],[FSellerNick],[FBuyerNick],[FTitle],[FType],[FCreatedTime],[FPrice],[FNum],[FTID],[FShippingType],[FAlipayNo],[FPayment],[FDiscountFee],[FAdjustFee],[FStatus],[FSellerRate],[FBuyerRate],[FTradeMemo],[FPayTime],[FModifiedTime],[FTotalFee],[FPostfee],[FBuyeralipayNo],[FReceiverName],[FReceiverState],[FReceiverCity],[FReceiverDistrict],[FReceiverAddress],[FReceiverZip],[FReceiverMobile],[FReceiverPhone],[FConsignTime],[FBuyerEmail],[FCommissionFee],[FSellerAlipayNo],[FSellerMobile],[FSellerPhone],[FSellerName],[FsellerEmail],[FAvailableConfirmFee],[FHasPostFee],[FReceivedPayment],[FCodFee],[FCodStatus],[FTimeoutActionTime],[FBuyerFlag],[FSellerFlag],[FNumIID],[FPromotion],[FInvoiceName],[FTradeFrom],[FAlipayURL],[FNeedWriteBackState],[FBuyerMessage],[FSellerMemo],[FWebShopID]) VALUES(@endtime,@buyercodfee,@sellercodfee,@expressagency,@sellernick,@buyernick,@title,@type,@createdtime,@price,@num,@tid,@shippingtype,@alipayno,@payment,@discountfee,@adjustfee,@status,@issellerrate,@isbuyerrate,@tradememo,@paytime,@modifytime,@totalfee,@postfee,@buyeralipayno,@receivername,@receiverstate,@receivercity,@receiverdistrict,@receiveraddress,@receiverzip,@receivermobile,@receiverphone,@consigntime,@buyeremail,@commissionfee,@selleralipayno,@sellermobile,@sellerphone,@sellername,@selleremail,@availableconfirmfee,@haspostfee,@receivedpayment,@codfee,@codstatus,@timeoutactiontime,@buyerflag,@sellerflag,@numiid,@promotion,@invoicename,@tradefrom,@alipayurl,@needwritebackstate,@BuyerMessage,@SellerMemo,@WebShopID)";
                    strUpdate = @"
                    UPDATE [IC_Trade]
                       SET [FEndTime] = @endtime
                          ,[FBuyercodFee] = @buyercodfee
                          ,[FSellerCodFee] = @sellercodfee
                          ,[FExpressagencyFee] = @expressagency
                          ,[FSellerNick] = @sellernick
                          ,[FBuyerNick] = @buyernick
                          ,[FTitle] = @title
                          ,[FType] = @type
                          ,[FCreatedTime] = @createdtime
                          ,[FPrice] = @price
                          ,[FNum] = @num
                          ,[FTID] = @tid
                          ,[FShippingType] = @shippingtype
                          ,[FAlipayNo] = @alipayno
                          ,[FPayment] = @payment
                          ,[FDiscountFee] = @discountfee
                          ,[FAdjustFee] = @adjustfee    
                          ,[FStatus] = @status
                          ,[FSellerRate] = @issellerrate
                          ,[FBuyerRate] = @isbuyerrate
                          ,[FTradeMemo] = @tradememo
                          ,[FPayTime] = @paytime
                          ,[FModifiedTime] = @modifytime
                          ,[FTotalFee] = @totalfee
                          ,[FPostfee] = @postfee
                          ,[FBuyeralipayNo] = @buyeralipayno
                          ,[FReceiverName] = @receivername
                          ,[FReceiverState] = @receiverstate
                          ,[FReceiverCity] = @receivercity
                          ,[FReceiverDistrict] = @receiverdistrict
                          ,[FReceiverAddress] = @receiveraddress
                          ,[FReceiverZip] = @receiverzip
                          ,[FReceiverMobile] = @receivermobile
                          ,[FReceiverPhone] = @receiverphone
                          ,[FConsignTime] = @consigntime
                          ,[FBuyerEmail] = @buyeremail
                          ,[FCommissionFee] = @commissionfee
                          ,[FSellerAlipayNo] = @selleralipayno
                          ,[FSellerMobile] = @sellermobile
                          ,[FSellerPhone] = @sellerphone
                          ,[FSellerName] = @sellername
                          ,[FsellerEmail] = @selleremail
                          ,[FAvailableConfirmFee] = @availableconfirmfee
                          ,[FHasPostFee] = @haspostfee
                          ,[FReceivedPayment] = @receivedpayment
                          ,[FCodFee] = @codfee
                          ,[FCodStatus] = @codstatus
                          ,[FTimeoutActionTime] = @timeoutactiontime
                          ,[FBuyerFlag] = @buyerflag
                          ,[FSellerFlag] = @sellerflag
                          ,[FNumIID] = @numiid
                          ,[FPromotion] = @promotion
                          ,[FInvoiceName] = @invoicename
                          ,[FTradeFrom] = @tradefrom
                          ,[FAlipayURL] = @alipayurl
                          ,[FBuyerMessage] = @BuyerMessage
                          ,[FSellerMemo] = @SellerMemo
                          ,[FWebshopID] = @WebshopID
                        WHERE [FTID] = @tid";
                    #endregion
                    #endregion
                    #region 创建Order数据表：SQL

                    #region
                    strInsertOrder = @"INSERT INTO [IC_Weborder] ([FEntryID],[FNumIID],[FOuterIID],[FCID],[FTotalFee],[FDiscountFee],[FAdjustFee],[FPayment],[FSkuID],[FouterSkuID],[FSkuPropertiesName],[FItemMealName],[FNum],[FTitle],[FPrice],[FSellerNick],[FBuyerNick],[FSellerType],[FType],[FCreatedTime],[FRefundStatus],[FRefundID],[FOID],[FStatus],[FTimeoutActionTime],[FBuyerRate],[FSellerRate],[FModifiedTime],[FIsOversold],[FTradeID]) VALUES (@index,@numiid,@outeriid,@cid,@totalfee,@discountfee,@adjustfee,@payment,@skuid,@outerskuid,@skuproperties,@itemmealname,@num,@title,@price,@sellernick,@buyernick,@sellertype,@type,@createdtime,@refundstatus,@refundid,@oid,@status,@timeoutaction,@isbuyerrate,@issellerrate,@modifytime,@oversold,@tradeid)";
                    strUpdateOrder = @"
                    UPDATE [IC_Weborder]
                       SET [FNumIID] = @numiid
                          ,[FOuterIID] = @outeriid
                          ,[FCID] = @cid
                          ,[FTotalFee] = @totalfee
                          ,[FDiscountFee] = @discountfee
                          ,[FAdjustFee] = @adjustfee
                          ,[FPayment] = @payment
                          ,[FSkuID] = @skuid
                          ,[FouterSkuID] = @outerskuid
                          ,[FSkuPropertiesName] = @skuproperties
                          ,[FItemMealName] = @itemmealname
                          ,[FNum] = @num
                          ,[FTitle] = @title
                          ,[FPrice] = @price
                          ,[FSellerNick] = @sellernick
                          ,[FBuyerNick] = @buyernick
                          ,[FSellerType] = @sellertype
                          ,[FType] = @type
                          ,[FCreatedTime] = @createdtime
                          ,[FRefundStatus] = @refundstatus
                          ,[FRefundID] = @refundid
                          ,[FOID] = @oid
                          ,[FStatus] = @status
                          ,[FTimeoutActionTime] = @timeoutaction
                          ,[FBuyerRate] = @isbuyerrate
                          ,[FSellerRate] = @issellerrate
                          ,[FModifiedTime] = @modifytime
                          ,[FIsOversold] = @oversold
                          ,[FTradeID] = @tradeid
                         
                     WHERE [FOID] = @oid";
                    #endregion
                    #endregion
                    // Trades and order lines follow the rule used for products: insert when
                    // absent, update only when @modifytime is in a later minute than the row's
                    // FLastSynchTime.
                    strSql = @"IF NOT EXISTS (SELECT 1 FROM [IC_Trade] WHERE FTID=@tid) BEGIN {0} END ELSE BEGIN IF EXISTS(SELECT 1 FROM [IC_Trade] WHERE FTID=@tid AND DATEDIFF(MINUTE,FLastSynchTime,@modifytime) > 0) BEGIN {1} END END";
                    strSqlOrder = @"IF NOT EXISTS (SELECT 1 FROM [IC_Weborder] WHERE FOID=@oid) BEGIN {0} END ELSE BEGIN IF EXISTS(SELECT 1 FROM [IC_Weborder] WHERE FOID=@oid AND DATEDIFF(MINUTE,FLastSynchTime,@modifytime) > 0) BEGIN {1} END END";
                    dictTradeSql = new Dictionary<string, object>();
                    // The trade statement is added first, then one statement per order line; the
                    // TId and OID suffixes after |*| keep otherwise identical statement texts
                    // distinct as keys.
                    dictTradeSql.Add(string.Format(strSql, strInsert, strUpdate) + "|*|" + trade.TId.ToString(), parser.ConvertToParams(trade));
                    iEntryID = 0;
                    foreach (WebOrder order in trade.orders)
                    {
                        // Order lines are numbered 1, 2, 3 ... in list order and stored as
                        // FEntryID through @index; the order-line lookups by FEntryID in
                        // GetSingleAuxID and GetRelationAuxName depend on this numbering.
                        order.Index = iEntryID = iEntryID + 1;
                        // Two lines with the same OID in one trade give the same key,
                        // Dictionary.Add throws, and the outer catch ends processing of all
                        // remaining trades.
                        dictTradeSql.Add(string.Format(strSqlOrder, strInsertOrder, strUpdateOrder) + "|*|" +
                            order.OID.ToString(), parser.ConvertToParams(order));
                    }

                    // All statements of one trade are handed to MidData.ExecuteSql together as a
                    // single dictionary.
                    iResult = MidData.ExecuteSql(dictTradeSql);
                    if (iResult == 0)
                    {
                        lstConvertTrades.Remove(trade);

                    }
                   

                }
            }
            catch (Exception ex)
            {

                Log.Write("UpdateTradeAndOrdersToERP 异常：" + ex.Message);
            }
            // This completion line is written whether or not an exception was caught above.
            Log.Write("保存交易信息至数据库  UpdateTradeAndOrdersToERP 执行完毕！");

        }

        /// <summary>
        ///  传入交易对象队列，转换到真实表
        /// </summary>
        /// <param name="lstTrades"></param>

        public static void ConvertTradeToWeb2ERP(WebshopToStorage storage, List<Trade> lstTrades, int iPageNo, int iPageSize)
        {

            Log.Write("ConvertTradeToWeb2ERP  开始分页获取订单数据 页码：" + iPageNo + " 数量:" + iPageSize);
            try
            {
                int iResult = 0;
                string strConvertSrcOrderID = string.Empty;// 转换结果返回的交易单号
                string strConvertSrcOrderEntryID = string.Empty;// 转换结果返回的交易单分录ID
                WebSaleOrder saleOrder = null;
                WebSaleOrderEntry saleEntryOrder = null;
                foreach (Trade trade in lstTrades)
                {
                    // Checked before each trade: once the storage has no active row, the method
                    // returns and the remaining trades are not converted.
                    if (!IsUnUsedWebshop(storage))
                    {
                        return;
                    }
                    Dictionary<string, object> dictWeb2ERPSql = new Dictionary<string, object>();
                    string strOrderBillNo = string.Empty;
                    #region 同步单据头字段
                    #region 转换成K3 WISE订单对象


                    int orderID = 0;//新建单据的单据头内码返回值
                    bool bNewBill = false;
                    // Reuses the FID of an existing IC_Web2ERPOrders row for this trade, or
                    // allocates a new one and sets bNewBill; 0 means no ID could be obtained.
                    orderID = GetSEOrderInterID(trade.TId.ToString(), out bNewBill);
                    if (orderID == 0)//取内码失败（已写日志），不转换该交易
                    {
                        continue;
                    }
                    // An existing order keeps its bill number; a new one gets a number from the
                    // bill number procedure, and the counters are advanced by UpdateCurBillNO only
                    // after the write succeeds.
                    strOrderBillNo = GetSEOrderBillNo(trade.TId.ToString());
                    string strWeb2ERPOrderIU = string.Empty;
                    string strWeb2ERPOrderInsert = string.Empty;
                    string strWeb2ERPOrderUpdate = string.Empty;

                    ConvertWeb2ERPSQL(out strWeb2ERPOrderIU,
                        out strWeb2ERPOrderInsert,
                        out strWeb2ERPOrderUpdate);

                    // The converter sets strConvertSrcOrderID by ref, where -1 to -4 mark a header
                    // field that could not be resolved; the code is checked before anything is
                    // written.
                    saleOrder = TaoBaoConverter.ConvertToWebSaleOrder(storage, trade, orderID, strOrderBillNo, ref strConvertSrcOrderID);
                    // A new order is inserted; an existing one is updated only while
                    // HaveDeliveryBillOK finds no checked delivery for the bill, and then only
                    // when the site modified time is in a later minute than the trade's
                    // FLastSynchTime.
                    if (bNewBill)//新建单据才插入
                    {
                        // A fresh Guid after |*| makes every key unique, so statements with
                        // identical text can all be added.
                        dictWeb2ERPSql.Add(strWeb2ERPOrderInsert + "|*|" + System.Guid.NewGuid().ToString(), parser.ConvertToParams(saleOrder));
                    }
                    else if (HaveDeliveryBillOK(strOrderBillNo))
                    {
                        string strEditLastModifyTime = @"IF EXISTS(SELECT 1 FROM [IC_Trade] WHERE FTID=@FSiteOrderID AND DATEDIFF(MINUTE,FLastSynchTime,@FSiteModifydate) > 0) BEGIN {0} END";
                        dictWeb2ERPSql.Add(string.Format(strEditLastModifyTime, strWeb2ERPOrderUpdate) + "|*|" + System.Guid.NewGuid().ToString(), parser.ConvertToParams(saleOrder));//更新单据
                    }
                    #endregion
                    #endregion

                    #region 同步单据体字段
                    int iEntryBillNo = 1; //序列号                    
                    string strSEOrderEntryIU = string.Empty;
                    string strWeb2ERPOrderEntryInsert = string.Empty;
                    string strWeb2ERPOrderEntryUpdate = string.Empty;
                    ConvertWeb2ERPEntrySQL(out strSEOrderEntryIU,
                        out strWeb2ERPOrderEntryInsert,
                        out strWeb2ERPOrderEntryUpdate);
                    foreach (WebOrder webOrder in trade.orders)
                    {
                        strConvertSrcOrderEntryID = string.Empty;
                        #region 转换成K3 WISE订单明细对象
                        try
                        {
                            // The last argument is true only for the final line; with three order
                            // lines it is false, false, true.
                            saleEntryOrder =
                                TaoBaoConverter.ConvertToWebSaleOrderEntry(storage, trade, webOrder, orderID, iEntryBillNo, strOrderBillNo,
                                ref strConvertSrcOrderEntryID, iEntryBillNo == trade.orders.Count);
                        }
                        catch (Exception ex)
                        {
                            Log.Write("同步单据体字段失败！  " + ex.Message);
                            strConvertSrcOrderEntryID = "-1";//转换异常按出错处理，不写入该交易
                        }
                        // Any code from -1 to -4 stops the line loop; it stays in
                        // strConvertSrcOrderEntryID and blocks the write below.
                        if (strConvertSrcOrderEntryID.Equals("-1") || strConvertSrcOrderEntryID.Equals("-2")
                            || strConvertSrcOrderEntryID.Equals("-3") || strConvertSrcOrderEntryID.Equals("-4") )//如果出错就返回
                        {
                            break;
                        }
                        #endregion
                        #region 单据体新建操作
                        if (bNewBill)//新建单据才插入
                        {
                            dictWeb2ERPSql.Add(strWeb2ERPOrderEntryInsert + "|*|" + System.Guid.NewGuid().ToString(), parser.ConvertToParams(saleEntryOrder));
                        }
                        #endregion
                        #region 单据体重新编辑操作（只编辑有本次变化的，即是交易编辑时间端的订单）
                        else if (HaveDeliveryBillOK(strOrderBillNo))
                        {
                            // Line updates use the same minute comparison, against the IC_Weborder
                            // row whose FOID equals @FSiteOrderID.
                            string strSEOrderEntryEditModifyTime = @"IF EXISTS(SELECT 1 FROM [IC_Weborder] WHERE FOID=@FSiteOrderID AND DATEDIFF(MINUTE,FLastSynchTime,@FModifydate) > 0) BEGIN {0} END";
                            dictWeb2ERPSql.Add(string.Format(strSEOrderEntryEditModifyTime, strWeb2ERPOrderEntryUpdate) + "|*|" + System.Guid.NewGuid().ToString(), parser.ConvertToParams(saleEntryOrder));
                        }
                        #endregion
                        // Advanced only after a line has been handled, so the entry numbers passed
                        // to the converter run 1..n in list order.
                        iEntryBillNo++;
                    }
                    #endregion


                    // Writes only when neither the header code nor the last line's code is an
                    // error value; otherwise nothing for this trade is sent.
                    if (!strConvertSrcOrderID.Equals("-1") && !strConvertSrcOrderID.Equals("-2")
                        && !strConvertSrcOrderID.Equals("-3") && !strConvertSrcOrderID.Equals("-4") &&
                        !strConvertSrcOrderEntryID.Equals("-1")
                        && !strConvertSrcOrderEntryID.Equals("-2") && !strConvertSrcOrderEntryID.Equals("-3")
                        && !strConvertSrcOrderEntryID.Equals("-4"))
                    {

                        iResult = MidData.ExecuteSql(dictWeb2ERPSql);
                        // Success means a return value of exactly 1; only then are the bill
                        // counters advanced and the conversion logged to t_Log.
                        if (iResult == 1)
                        {
                            UpdateCurBillNO();
                            InsertConvertOrderLogIntoERP(storage, trade.TId.ToString(), strOrderBillNo);
                            Log.Write(string.Format("淘宝交易ID为{0}的淘宝订单转换的K3网上订单{1}成功！", trade.TId.ToString(), strOrderBillNo));
                        }
                    }

                }


            }
            catch (Exception ex)
            {

                Log.Write("同步单据头字段失败!" + ex.Message);
            }

        }

        private static void UpdateCurBillNO()
        {
            try
            {
                string strSql = string.Empty;
                // Advances two counters for bill type 1014300 in one batch: ICBillNo.FCurNo and
                // FProjectVal of the t_billcoderule row with FClassIndex 2. A failure is only
                // logged.
                strSql = @"UPDATE ICBillNo set FCurNo=FCurNo+1 where FBillId = 1014300     UPDATE t_billcoderule SET FProjectVal=FProjectVal+1 WHERE FBillTypeID= 1014300 AND FClassIndex=2   ";
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("UpdateCurBillNO 异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 网上订单转换SQL
        /// </summary>
        /// <param name="strSEOrderIU"></param>
        /// <param name="strWeb2ERPOrderInsert"></param>
        /// <param name="strWeb2ERPOrderUpdate"></param>
        private static void ConvertWeb2ERPSQL(
                    out string strSEOrderIU,
                    out string strWeb2ERPOrderInsert,
                    out string strWeb2ERPOrderUpdate)
        {

            #region
            // Header insert covering every column, each value a named parameter supplied by
            // ConvertToParams(saleOrder); the SQL comments beside the values record the column
            // types.
            strWeb2ERPOrderInsert =
            @"INSERT INTO IC_Web2ERPOrders
                        ( FID,
                          FClassTypeID ,
                          FOrderDate ,
                          FWebshopID ,
                          FSiteOrderID ,
                          FOrderID ,
                          FOrderType ,
                          FAmount ,
                          FBuyerNick ,
                          FBuyerName ,
                          FConsignee ,
                          FTelephone ,
                          FZipCode ,
                          FDeliveryAddress ,
                          FLogisticsID ,
                          FLogisticsComp ,
                          FLogisticsOrder ,
                          FLogisticsCost ,
                          FWeight ,
                          FTotalFreight ,
                          FMergeOrder ,
                          FMergeStatus ,
                          FTransactionStatus ,
                          FReasonsForFailure ,
                          FAppraisalStatus ,
                          FOrderStatus ,
                          FCheckStatus,
                          FLockStatus ,
                          FLockRem ,
                          FIsPrintExpress ,
                          FIsPrintSend ,
                          FInvoiceStatus ,
                          FInnerInvoice ,
                          FChkMan ,
                          FPickMan ,
                          FShippingMan ,
                          FPickRem ,
                          FOrderRem ,
                          FShippingRem ,
                          FCreatedate ,
                          FModifydate ,
                          FTransCloseReason ,
                          FStockID ,
                          FOrderFlag ,
                          FIsBuyerAppraisal ,
                          FIsSellerAppraisal ,
                          FIsPrintPick ,
                          FLogisticsDate ,
                          FDeliveryProvince ,
                          FDeliveryCity ,
                          FDeliveryDistrict ,
                          FSiteOrderDate ,
                          FSiteEndDate ,
                          FSitePayDate ,
                          FAmountOld ,
                          FBuyerFreightOld ,
                          FMobile ,
                          FTransactionType ,
                          FShippingType ,
                          FSiteModifydate ,
                          FBuyerCodfee ,
                          FWeightStatus ,
                          FPrintExpressCount ,
                          FPrintSendCount ,
                          FFeeBillNO ,
                          FChkRem ,
                          FOutStockBillNO ,
                          FBalanceAmount ,
                          FBuyerMessage ,
                          FSellerMessage ,
                          FPreOrderRem ,
                          FPreBuyerMessage ,
                          FSendType ,
                          FDiscountFee ,
                          FDelayDay ,
                          FSendDate ,
                          FServerNO ,
                          FIsClaim ,
                          FSrcNo ,
                          FPreBuyerCodfee ,
                          FPreDiscountFee ,
                          FBiller ,
                          FPickDate ,
                          FIsExport ,
                          FLockMan ,
                          FShippingID ,
                          FIsAssignedExpress ,
                          FBuyerEMail ,
                          FChkDate ,
                          FVoidStatus,
                          FUpLoadStatus,
                          FAliPayAmount
                        )
                VALUES  ( @FID,
                          @FClassTypeID , -- FClassTypeID - int
                          @FOrderDate , -- FOrderDate - datetime
                          @FWebshopID , -- FWebshopID - int
                          @FSiteOrderID , -- FSiteOrderID - nvarchar(40)
                          @FOrderID , -- FOrderID - nvarchar(40)
                          @FOrderType , -- FOrderType - int
                          @FAmount , -- FAmount - decimal
                          @FBuyerNick , -- FBuyerNick - nvarchar(30)
                          @FBuyerName , -- FBuyerName - nvarchar(30)
                          @FConsignee , -- FConsignee - nvarchar(30)
                          @FTelephone , -- FTelephone - nvarchar(40)
                          @FZipCode , -- FZipCode - nvarchar(10)
                          @FDeliveryAddress , -- FDeliveryAddress - nvarchar(100)
                          @FLogisticsID , -- FLogisticsID - int
                          @FLogisticsComp , -- FLogisticsComp - nvarchar(40)
                          @FLogisticsOrder , -- FLogisticsOrder - nvarchar(40)
                          @FLogisticsCost , -- FLogisticsCost - decimal
                          @FWeight , -- FWeight - decimal
                          @FTotalFreight , -- FTotalFreight - decimal
                          @FMergeOrder , -- FMergeOrder - ntext
                          @FMergeStatus , -- FMergeStatus - int
                          @FTransactionStatus , -- FTransactionStatus - int
                          @FReasonsForFailure , -- FReasonsForFailure - nvarchar(255)
                          @FAppraisalStatus , -- FAppraisalStatus - int
                          @FOrderStatus , -- FOrderStatus - int
                          @FCheckStatus,--FCheckStatus - int
                          @FLockStatus , -- FLockStatus - bit
                          @FLockRem , -- FLockRem - ntext
                          @FIsPrintExpress , -- FIsPrintExpress - bit
                          @FIsPrintSend , -- FIsPrintSend - bit
                          @FInvoiceStatus , -- FInvoiceStatus - int
                          @FInnerInvoice , -- FInnerInvoice - int
                          @FChkMan , -- FChkMan - int
                          @FPickMan , -- FPickMan - int
                          @FShippingMan , -- FShippingMan - int
                          @FPickRem , -- FPickRem - ntext
                          @FOrderRem , -- FOrderRem - ntext
                          @FShippingRem , -- FShippingRem - ntext
                          @FCreatedate , -- FCreatedate - datetime
                          @FModifydate , -- FModifydate - datetime
                          @FTransCloseReason , -- FTransCloseReason - ntext
                          @FStockID , -- FStockID - int
                          @FOrderFlag , -- FOrderFlag - nvarchar(2)
                          @FIsBuyerAppraisal , -- FIsBuyerAppraisal - bit
                          @FIsSellerAppraisal , -- FIsSellerAppraisal - bit
                          @FIsPrintPick , -- FIsPrintPick - bit
                          @FLogisticsDate, -- FLogisticsDate - datetime
                          @FDeliveryProvince , -- FDeliveryProvince - nvarchar(40)
                          @FDeliveryCity , -- FDeliveryCity - nvarchar(40)
                          @FDeliveryDistrict , -- FDeliveryDistrict - nvarchar(40)
                          @FSiteOrderDate , -- FSiteOrderDate - datetime
                          @FSiteEndDate , -- FSiteEndDate - datetime
                          @FSitePayDate , -- FSitePayDate - datetime
                          @FAmountOld , -- FAmountOld - decimal
                          @FBuyerFreightOld , -- FBuyerFreightOld - decimal
                          @FMobile , -- FMobile - nvarchar(40)
                          @FTransactionType , -- FTransactionType - nvarchar(20)
                          @FShippingType , -- FShippingType - nvarchar(10)
                          @FSiteModifydate , -- FSiteModifydate - datetime
                          @FBuyerCodfee , -- FBuyerCodfee - decimal
                          @FWeightStatus , -- FWeightStatus - bit
                          @FPrintExpressCount , -- FPrintExpressCount - int
                          @FPrintSendCount , -- FPrintSendCount - int
                          @FFeeBillNO , -- FFeeBillNO - nvarchar(40)
                          @FChkRem , -- FChkRem - ntext
                          @FOutStockBillNO , -- FOutStockBillNO - nvarchar(40)
                          @FBalanceAmount , -- FBalanceAmount - decimal
                          @FBuyerMessage , -- FBuyerMessage - ntext
                          @FSellerMessage , -- FSellerMessage - ntext
                          @FPreOrderRem , -- FPreOrderRem - ntext
                          @FPreBuyerMessage , -- FPreBuyerMessage - ntext
                          @FSendType , -- FSendType - int
                          @FDiscountFee , -- FDiscountFee - decimal
                          @FDelayDay , -- FDelayDay - int
                          @FSendDate , -- FSendDate - datetime
                          @FServerNO , -- FServerNO - nvarchar(40)
                          @FIsClaim , -- FIsClaim - bit
                          @FSrcNo , -- FSrcNo - nvarchar(40)
                          @FPreBuyerCodfee , -- FPreBuyerCodfee - decimal
                          @FPreDiscountFee , -- FPreDiscountFee - decimal
                          @FBiller , -- FBiller - int
                          @FPickDate , -- FPickDate - datetime
                          @FIsExport , -- FIsExport - int
                          @FLockMan , -- FLockMan - int
                          @FShippingID , -- FShippingID - int
                          @FIsAssignedExpress , -- FIsAssignedExpress - bit
                          @FBuyerEMail , -- FBuyerEMail - nvarchar(40)
                          @FChkDate, -- FChkDate - datetime
                          @FVoidStatus, -- FVoidStatus - int
                          @FUpLoadStatus,
                          @FAliPayAmount
                        )";
            #endregion
            // An update changes only the amount, appraisal status, seller message and payment
            // amount, matched by FSiteOrderID, so every other header field keeps its
            // first-converted value.
            strWeb2ERPOrderUpdate =
@"
                    UPDATE [IC_Web2ERPOrders]
                      SET  
                           FAmount =@FAmount
                          ,FAppraisalStatus=@FAppraisalStatus              
                          ,FSellerMessage=@FSellerMessage
                          ,FAliPayAmount=@FAliPayAmount
                     WHERE [FSiteOrderID] = @FSiteOrderID  ";
            strSEOrderIU = @"IF NOT EXISTS (SELECT 1 FROM [IC_Web2ERPOrders] WHERE FWDOrderBillNo=@FwdOrderBillNo) BEGIN {0} END ELSE BEGIN {1} END";


        }
        private static void ConvertWeb2ERPEntrySQL(out string strSEOrderEntryIU,
                   out string strWeb2ERPEntryInsert,
                   out string strWeb2ERPEntryUpdate)
        {

            #region
            // Line insert with one parameter per IC_Web2ERPOrdersEntry column, filled from
            // ConvertToParams(saleEntryOrder).
            strWeb2ERPEntryInsert = @"  INSERT INTO IC_Web2ERPOrdersEntry(
                                        FID,
                                        FIndex ,
                                        FSiteOrderID ,
                                        FOrderID ,
                                        FItemID ,
                                        FUnitID ,
                                        FQuantity ,
                                        FPrice ,
                                        FAmount ,
                                        FStockID ,
                                        FBuyerMessage ,
                                        FSellerMessage ,
                                        FStatus ,
                                        FRealStock ,
                                        FAvailStock ,
                                        FCreatedate ,
                                        FModifydate ,
                                        FBuyerAppraisal ,
                                        FBuyerAppraisalText ,
                                        FSellerAppraisal ,
                                        FSellerAppraisalText ,
                                        FChildOrderID ,
                                        FPreParentID ,
                                        FRefundStatus ,
                                        FRefundID ,
                                        FRefusedQuantity ,
                                        FRefuseddate ,
                                        FBackWarehouse ,
                                        FBackMan ,
                                        FNumID ,
                                        FSKUID ,
                                        FBackChangeQuantity ,
                                        FIsFree ,
                                        FDiscountFee ,
                                        FIsProductMeal ,
                                        FMealID ,
                                        FMealName ,
                                        FRefuseRem ,
                                        FChangeRem ,
                                        FSaleStatus ,
                                        FApplyDate ,
                                        FApplyRem ,
                                        FRateStatus ,
                                        FCheckedQuantity ,
                                        FBuyerFreight ,
                                        FBarCode)  
                                VALUES (
                                          @FID,
                                          @FIndex ,
                                          @FSiteOrderID ,
                                          @FOrderID ,
                                          @FItemID ,
                                          @FUnitID ,
                                          @FQuantity ,
                                          @FPrice ,
                                          @FAmount ,
                                          @FStockID ,
                                          @FBuyerMessage ,
                                          @FSellerMessage ,
                                          @FStatus ,
                                          @FRealStock ,
                                          @FAvailStock ,
                                          @FCreatedate ,
                                          @FModifydate ,
                                          @FBuyerAppraisal ,
                                          @FBuyerAppraisalText ,
                                          @FSellerAppraisal ,
                                          @FSellerAppraisalText ,
                                          @FChildOrderID ,
                                          @FPreParentID ,
                                          @FRefundStatus ,
                                          @FRefundID ,
                                          @FRefusedQuantity ,
                                          @FRefuseddate ,
                                          @FBackWarehouse ,
                                          @FBackMan ,
                                          @FNumID ,
                                          @FSKUID ,
                                          @FBackChangeQuantity ,
                                          @FIsFree ,
                                          @FDiscountFee ,
                                          @FIsProductMeal ,
                                          @FMealID ,
                                          @FMealName ,
                                          @FRefuseRem ,
                                          @FChangeRem ,
                                          @FSaleStatus ,
                                          @FApplyDate ,
                                          @FApplyRem ,
                                          @FRateStatus ,
                                          @FCheckedQuantity ,
                                          @FBuyerFreight ,
                                          @FBarCode)";
            #endregion

            // Line update keyed by FOrderID and FIndex; item, unit, stock and creation date are
            // not changed once a line is inserted.
            strWeb2ERPEntryUpdate =
@"
                    UPDATE [IC_Web2ERPOrdersEntry]
                        SET        
                                        FQuantity=@FQuantity ,
                                        FPrice=@FPrice ,
                                        FAmount=@FAmount ,
                                        FSellerMessage=@FSellerMessage ,
                                        FModifydate=@FModifydate ,
                                        FBuyerAppraisal=@FBuyerAppraisal ,
                                        FBuyerAppraisalText=@FBuyerAppraisalText ,
                                        FSellerAppraisal=@FSellerAppraisal ,
                                        FSellerAppraisalText=@FSellerAppraisalText ,                        
                                        FRefundStatus=@FRefundStatus ,
                                        FRefundID=@FRefundID ,
                                        FRefusedQuantity=@FRefusedQuantity ,
                                        FRefuseddate=@FRefuseddate ,
                                        FBackWarehouse=@FBackWarehouse ,
                                        FBackMan=@FBackMan ,
                                        FNumID=@FNumID ,
                                        FSKUID=@FSKUID ,
                                        FBackChangeQuantity=@FBackChangeQuantity ,
                                        FIsFree=@FIsFree ,
                                        FDiscountFee=@FDiscountFee ,
                                        FIsProductMeal=@FIsProductMeal ,
                                        FMealID=@FMealID ,
                                        FMealName=@FMealName ,
                                        FRefuseRem=@FRefuseRem ,
                                        FChangeRem=@FChangeRem ,
                                        FSaleStatus=@FSaleStatus ,
                                        FApplyDate=@FApplyDate ,
                                        FApplyRem=@FApplyRem ,
                                        FRateStatus=@FRateStatus ,
                                        FCheckedQuantity=@FCheckedQuantity ,
                                        FBuyerFreight=@FBuyerFreight ,
                                        FBarCode=@FBarCode  
                     WHERE [FOrderID] = @FOrderID AND FIndex =@FIndex";
            strSEOrderEntryIU = @"IF NOT EXISTS (SELECT 1 FROM [IC_Web2ERPOrdersEntry] WHERE FOrderID=@FOrderID AND FIndex =@FIndex) BEGIN {0} END ELSE BEGIN {1} END";


        }
        /// <summary>
        /// 获取内码,TableName:SEOrder FInterID:9000 UserID:0 分别对应ICMaxNum表的三个字段
        /// </summary>
        /// <param name="TID">TID</param>
        /// <param name="bNewBill">如果新建单据则返回TRUE,传出值</param>
        /// <returns></returns>
        public static int GetSEOrderInterID(string TID, out bool bNewBill)
        {
            int iReturnValue = 0;
            bNewBill = false;
            try
            {
                // An order already converted for this trade ID returns its stored FID and leaves
                // bNewBill false.
                string strSql = "SELECT FID FROM IC_Web2ERPOrders WHERE FSiteOrderID='" + EscapeSql(TID) + "'";
                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    bNewBill = true;
                    // Otherwise a new ID is drawn from GetICMaxNum for table IC_Web2ERPOrders with
                    // increment 1 and the fixed user ID 16394, and the value RunProc returns is
                    // parsed as the ID; bNewBill is already true if that call fails and 0 is
                    // returned.
                    SqlParameter pPara1 = new SqlParameter("@TableName", SqlDbType.VarChar);
                    pPara1.Direction = ParameterDirection.Input;
                    pPara1.Value = "IC_Web2ERPOrders";
                    SqlParameter pPara2 = new SqlParameter("@FInterID", SqlDbType.Int);
                    pPara2.Direction = ParameterDirection.Output;
                    SqlParameter pPara3 = new SqlParameter("@Increment", SqlDbType.Int);
                    pPara3.Direction = ParameterDirection.Input;
                    pPara3.Value = 1;
                    SqlParameter pPara4 = new SqlParameter("@UserID", SqlDbType.Int);
                    pPara4.Direction = ParameterDirection.Input;
                    pPara4.Value = 16394;
                    SqlParameter[] arrProcParams = new SqlParameter[4] { pPara1, pPara2, pPara3, pPara4 };
                    iReturnValue = int.Parse(MidData.RunProc("GetICMaxNum", arrProcParams).ToString());
                }
                else
                {
                    iReturnValue = int.Parse(dt.Rows[0][0].ToString());
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetSEOrderInterID 异常：" + ex.Message);
            }
            return iReturnValue;
        }

        /// <summary>
        /// 获取网上订单ERP单据编码
        /// </summary>
        /// <param name="TID">TID</param>
        /// <returns></returns>
        public static string GetSEOrderBillNo(string TID)
        {
            string strBillNo = string.Empty;
            try
            {
                // An existing conversion keeps its FOrderID; otherwise p_EC_GetICBillNo supplies a
                // number for bill type 1014300. Errors return an empty string.
                string strSql = "SELECT FOrderID FROM IC_Web2ERPOrders WHERE FSiteOrderID='" + EscapeSql(TID) + "'";
                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    SqlParameter pPara1 = new SqlParameter("@IsSave", SqlDbType.SmallInt);//"0"取编码规则值，"1"取数据库中存储的当前值
                    pPara1.Direction = ParameterDirection.Input;
                    pPara1.Value = 0;
                    SqlParameter pPara2 = new SqlParameter("@BillID", SqlDbType.VarChar, 50);
                    pPara2.Direction = ParameterDirection.Output;
                    SqlParameter pPara3 = new SqlParameter("@FBillType", SqlDbType.Int);
                    pPara3.Direction = ParameterDirection.Input;
                    pPara3.Value = 1014300;//网上订单
                    SqlParameter[] arrProcParams = new SqlParameter[3] { pPara1, pPara2, pPara3 };
                    strBillNo = MidData.RunProc("p_EC_GetICBillNo", arrProcParams).ToString();
                }
                else
                {
                    strBillNo = dt.Rows[0]["FOrderID"].ToString();
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetSEOrderBillNo 异常：" + ex.Message);
            }
            return strBillNo;
        }
        /// <summary>
        /// 检查是否是基础资料键，传入id查询名称
        /// </summary>
        /// <param name="iSearchFieldType"></param>
        /// <param name="strSearchTable"></param>
        /// <param name="iSubMessageTypeID"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static bool CheckBaseLookupData(int iSearchFieldType, string strSearchTable,
            int iSubMessageTypeID, string strValue)
        {
            bool bResult = false;
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                // Field type 1 checks FCurrencyID, 2 checks FitemID in the given table, and 3
                // checks FInterID with the sub-message type; any other type runs SELECT 1, which
                // returns a row, so fields without a lookup always pass.
                switch (iSearchFieldType)
                {
                    case 1://FCurrencyID、FUnitID、FCustID、FEmpID、FDeptID
                        strSql = "SELECT 1 FROM " + strSearchTable + " WHERE FCurrencyID=" + parser.NullColumnInt(strValue);
                        break;
                    case 2:
                        strSql = "SELECT 1 FROM " + strSearchTable + " WHERE FitemID=" + parser.NullColumnInt(strValue);
                        break;
                    case 3:
                        strSql = "SELECT 1 FROM " + strSearchTable + " WHERE FInterID=" + parser.NullColumnInt(strValue) + " AND FTypeID=" + iSubMessageTypeID;
                        break;
                    default:
                        strSql = "SELECT 1";
                        break;
                }
                // A query error is logged and leaves false, which the caller treats as a failed
                // lookup.
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {

                Log.Write("CheckBaseLookupData 异常：" + ex.Message);
            }
            return bResult;
        }

        private static bool CheckBaseLookup(string strERPFieldName, string strValue, ref bool bCheck, ref string strReturnValue)
        {
            int iSearchFieldType = 0;
            int iSubMessageTypeID = 0;
            string strSearchTable = string.Empty;
            try
            {
                // Maps an ERP field name to its lookup table; names not listed keep field type 0
                // and pass CheckBaseLookupData without any table being queried.
                switch (strERPFieldName)
                {
                    case "FCurrencyID":
                        iSearchFieldType = 1;
                        strSearchTable = "t_Currency";
                        break;
                    case "FUnitID":
                        iSearchFieldType = 2;
                        strSearchTable = "t_MeasureUnit";
                        break;
                    case "FCustID":
                        iSearchFieldType = 2;
                        strSearchTable = "t_Organization";
                        break;
                    case "FEmpID":
                        iSearchFieldType = 2;
                        strSearchTable = "t_Emp";
                        break;
                    case "FDeptID":
                        iSearchFieldType = 2;
                        strSearchTable = "t_Department";
                        break;
                    case "FSettleID":
                        iSearchFieldType = 2;
                        strSearchTable = "t_Settle";
                        break;
                    case "FSaleStyle":
                        //FSaleStyle,FAreaPS
                        iSearchFieldType = 3;
                        strSearchTable = "t_SubMessage";
                        // FSaleStyle and FAreaPS both check t_SubMessage and differ only in the
                        // type ID, 101 or 997.
                        iSubMessageTypeID = 101;
                        break;
                    case "FAreaPS":
                        iSearchFieldType = 3;
                        strSearchTable = "t_SubMessage";
                        iSubMessageTypeID = 997;
                        break;
                }
                bCheck = CheckBaseLookupData(iSearchFieldType, strSearchTable, iSubMessageTypeID, strValue);
                if (!bCheck)
                {
                    // "-4" marks a value with no matching record; the outcome is also handed back
                    // through the ref parameters.
                    strReturnValue = "-4";
                }
            }
            catch (Exception ex)
            {
                Log.Write("CheckBaseLookup 异常：" + ex.Message);
            }
            return bCheck;
        }

        public static object GetOrderValue(WebshopToStorage storage, string strTID, string strERPFieldName, ref string strReturnValue)
        {
            string strValue = string.Empty;
            bool bCheck = false;
            try
            {
                // Header lookup: the procedure GetWebOrderValue is called with field type 0,
                // where-table type 1 and index 1, the trade ID as @OrderID; its result is then
                // validated against the base data tables.
                SqlParameter[] arrProcParams = GetProcSqlParams(storage.WebshopID, 0, 1,
                    strERPFieldName, strTID, 1);
                strValue = MidData.RunProc("GetWebOrderValue", arrProcParams).ToString();
                CheckBaseLookup(strERPFieldName, strValue, ref bCheck, ref strReturnValue);
                if (!bCheck)
                {
                    // A failed lookup replaces the value with "-4", even when the procedure had
                    // already returned another code; e.g. a customer ID with no t_Organization row
                    // becomes "-4".
                    strValue = strReturnValue;
                }
                ConvertLog(storage, strValue, strTID, strERPFieldName, 0, ref strReturnValue);
                // ConvertLog has already copied any error code into strReturnValue for the caller,
                // so the returned value itself is blanked for codes -1 to -4.
                if (strValue.Equals("-1") || strValue.Equals("-2") || strValue.Equals("-3") || strValue.Equals("-4"))
                {
                    strValue = "";
                }
                return strValue;
            }
            catch (Exception ex)
            {

                Log.Write("GetOrderValue 异常：" + ex.Message);
                // Null on exception, unlike the empty string returned for error codes.
                return null;
            }
        }

        public static object GetOrderEntryValue(WebshopToStorage storage, string strOID, string strTID,
            string strERPFieldName, ref string strReturnValue, int iEntryid)
        {
            string strValue = string.Empty;
            bool bCheck = false;
            try
            {
                // Line lookup: field type 1, where-table type 0, the order-line OID as @OrderID
                // and the entry number as @FIndex; errors are logged against the trade ID with
                // line captions (template type 1).
                SqlParameter[] arrProcParams = GetProcSqlParams(storage.WebshopID, 1, 0,
                    strERPFieldName, strOID, iEntryid);
                strValue = MidData.RunProc("GetWebOrderValue", arrProcParams).ToString();
                CheckBaseLookup(strERPFieldName, strValue, ref bCheck, ref strReturnValue);
                if (!bCheck)
                {
                    strValue = strReturnValue;
                }
                ConvertLog(storage, strValue, strTID, strERPFieldName, 1, ref strReturnValue);
                if (strValue.Equals("-1") || strValue.Equals("-2") || strValue.Equals("-3") || strValue.Equals("-4"))
                {
                    strValue = "";
                }
                return strValue;
            }
            catch (Exception ex)
            {

                Log.Write("GetWebOrderValue 异常：" + ex.Message);
                return null;
            }

        }

        public static object GetMaterielValue(WebshopToStorage storage, string strFIID, string strNumIID, string strSKUID,
            string strTitle, int iHasSku, ref string strReturnValue)
        {
            string strValue = string.Empty;

            try
            {
                // Calls GetMaterielValue with the item, SKU, has-SKU flag and shop; strTitle goes
                // to ConvertLog as the field name, so log messages show the goods title.
                SqlParameter[] arrProcParams = GetMaterialProcSqlParams(strNumIID, strSKUID, iHasSku, storage.WebshopID);
                strValue = MidData.RunProc("GetMaterielValue", arrProcParams).ToString();
                ConvertLog(storage, strValue, strFIID, strTitle, 1, ref strReturnValue);                
                // Only "-2" is blanked here; other codes are returned unchanged, after ConvertLog
                // has copied them into strReturnValue.
                if (strValue.Equals("-2"))
                {
                    strValue = "";
                }

                return strValue;
            }
            catch (Exception ex)
            {

                Log.Write("GetMaterielValue 异常：" + ex.Message);
                return string.Empty;
            }

        }
        #endregion
        #endregion

        public static bool IsNewSEOrder(string TID)
        {
            bool bResult = false;
            try
            {
                // True when no SEOrder row has FWDOrderBillNo equal to the trade ID; an exception
                // returns false, as if the order existed.
                string strSql = "SELECT FInterID FROM SEOrder WHERE FWDOrderBillNo='" + EscapeSql(TID) + "'";
                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {

                Log.Write("IsNewSEOrder 异常：" + ex.Message);
            }
            return bResult;
        }


        /// <summary>
        /// 通过cid来查询出该类目下的所有的属性pid
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static List<long> GetListPidFromTable(long cid)
        {
            List<long> lstPid = new List<long>();
            try
            {
                // Lists the property IDs stored for the category; the category ID is quoted as
                // text in the comparison.
                string strSql = "SELECT FPID FROM IC_WebAttrName WHERE FCID='" + cid + "'";
                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count != 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        lstPid.Add(long.Parse(row["FPID"].ToString()));
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetListPidFromTable 异常：" + ex.Message);
            }

            return lstPid;
        }



        /// <summary>
        /// 传入订单编号，查看销售出库单是否有审核标志，如果有，就禁止表头、表体的插入和更新
        /// </summary>
        /// <param name="strBillNo"></param>
        /// <returns></returns>
        public static bool HaveDeliveryBillOK(string strBillNo)
        {
            bool bResult = false;
            try
            {
                // True when no sales order line sourced from this bill number has a checked
                // delivery (FCheckDate not null), i.e. the order may still be changed; the WHERE
                // tests columns of the left-joined tables, so only bills with such a delivery
                // produce rows. A query failure returns false, which blocks updates in
                // ConvertTradeToWeb2ERP.
                string strSql = @"SELECT 1 FROM SEORDER LEFT JOIN SEOutStockEntry ON SEORDER.FBillNo=SEOutStockEntry.FSourceBillNo
		                           LEFT JOIN SEOutStock ON SEOutStock.FInterID=SEOutStockEntry.FInterID
                                         WHERE FSourceBillNo='" + EscapeSql(strBillNo) + "' AND SEOutStock.FCheckDate IS NOT NULL";

                DataTable dt = MidData.ExecuteDt(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Log.Write("HaveDeliveryBillOK 异常：" + ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// 获取网上订单信息
        /// </summary>
        /// <param name="storage"></param>
        /// <returns></returns>
        public static DataTable GetWebshopOrder(WebshopToStorage storage)
        {
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Selects trades still flagged FNeedWriteBackState=1 whose converted order is
                // checked (FCheckStatus=1) and has a logistics company, filtering the shop through
                // the goods rows; DISTINCT folds the duplicates from joining each trade to several
                // lines and goods rows. On error the empty table created above is returned.
                strSql = @"SELECT distinct FTID ,IC_Web2ERPOrders.FLogisticsID AS FExpressNO,IC_Logistics.FName AS FExpressCompany,IC_Logistics.FNumber as FExpressCompanyNumber
                            FROM IC_Trade 
                                INNER JOIN IC_Weborder ON IC_Trade.FTID=IC_Weborder.FTradeID
                                INNER JOIN IC_Web2ERPOrders ON CONVERT(NVARCHAR(100),IC_Trade.FTID)=IC_Web2ERPOrders.FSiteOrderID
                                INNER JOIN IC_WebshopGoods ON   IC_Weborder.FNumIID=IC_WebshopGoods.FNumIID                                
                                INNER JOIN IC_Logistics ON IC_Logistics.FItemID=IC_Web2ERPOrders.FLogisticsID
                                    WHERE (FNeedWriteBackState=1)  And IC_Web2ERPOrders.FCheckStatus=1   AND IC_WebshopGoods.FWebshopID='" + EscapeSql(storage.WebshopID) + "'";
                dt = MidData.ExecuteDt(strSql);
            }
            catch (Exception ex)
            {
                Log.Write("GetWebshopOrder 异常：" + ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// 更新交易回写状态
        /// </summary>
        /// <param name="lTID"></param>
        public static void UpdateNeedWriteBackState(long lTID)
        {
            try
            {
                string strSql = string.Empty;
                // Clears the write-back flag for one trade so GetWebshopOrder no longer returns
                // it.
                strSql = @"UPDATE IC_Trade SET FNeedWriteBackState=0 WHERE FTID=" + lTID;
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("UpdateNeedWriteBackState 异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 判断是否启动库存同步
        /// </summary>
        /// <returns></returns>
        public static bool IsSynchStorage()
        {
            bool isSynch = false;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // True only when the SynchStorage setting row has value 1; a missing row or an
                // error gives false.
                strSql = @"SELECT 1 FROM IC_SynchSetting WHERE FSettingName='SynchStorage' AND FSettingValue=1";
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    isSynch = true;
                }
            }
            catch (Exception ex)
            {

                Log.Write("IsSynchStorage 异常：" + ex.Message);
            }
            return isSynch;
        }
        /// <summary>
        /// 获取可用库存数量通过物料库存分组后的结果
        /// </summary>
        /// <param name="dtStock"></param>
        /// <param name="strStockNumber"></param>
        /// <param name="strAuxPropID"></param>
        /// <returns></returns>
        public static decimal GetAvailableStockNumber(DataTable dtStock, string strStockNumber,
            string strAuxPropID)
        {
            string strIDList = string.Empty;
            if (dtStock.Rows.Count == 0)//没有物料行时可用库存为 0
            {
                return 0;
            }
            foreach (DataRow dr in dtStock.Rows)
            {
                // Joins the material IDs into a comma list, e.g. FItemID 101 and 102 give
                // "101,102" once the trailing comma is cut; the list is used twice in the SQL
                // below.
                strIDList += dr["FItemID"].ToString() + ",";
            }
            strIDList = strIDList.Substring(0, strIDList.Length - 1);
            DataTable dt = new DataTable();
            decimal dReturnValue = 0;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"SELECT FCount");
                strSql.Append(@" FROM ");
                strSql.Append(@" (SELECT FItemID,");
                // The inner query sums FBaseCount per item, unit, store unit and storage. The CASE
                // keeps that sum when the unit is one mapped for these materials in
                // IC_GoodsToMateriel; otherwise it divides by the store unit's coefficient when
                // the units differ, e.g. 24 with a coefficient of 12 gives 2.
                strSql.Append(@" CASE WHEN FUnitID IN (SELECT t_MeasureUnit.FMeasureUnitID FROM IC_GoodsToMateriel ");
                strSql.Append(@" INNER JOIN T_ICITEM ON  IC_GoodsToMateriel.FMaterielCode=T_ICITEM.FNumber");
                strSql.Append(@" INNER JOIN t_MeasureUnit ON t_MeasureUnit.FName=IC_GoodsToMateriel.FUnit ");
                strSql.Append(@" WHERE T_ICITEM.FItemID in (");
                strSql.Append(strIDList);
                strSql.Append(@"))");///所有来自淘宝物料的计价单位转换系数全部按 1
                strSql.Append(" THEN FBaseCount ELSE FBaseCount/(CASE WHEN FUnitID<>FStoreUnitID THEN (SELECT FCoefficient FROM t_MeasureUnit WHERE FMeasureUnitID=FStoreUnitID) ELSE 1 END) end");
                strSql.Append(@" AS FCount,FStorage");
                strSql.Append(@" FROM ");
                strSql.Append(@" (SELECT FItemID,FUnitID,FStoreUnitID,FStorage,SUM(FBaseCount) AS FBaseCount");
                strSql.Append(@" FROM v_WDAvailableInventory");
                // The auxiliary property filter applies only to a non-empty ID other than "0";
                // otherwise all auxiliary variants are summed together.
                if (!string.IsNullOrEmpty(strAuxPropID) && strAuxPropID != "0")
                {
                    strSql.Append(@" WHERE FAuxPropID='");
                    strSql.Append(EscapeSql(strAuxPropID));
                    strSql.Append(@"'");
                }
                strSql.Append(@" GROUP BY FItemID,FUnitID,FStoreUnitID,FStorage");
                strSql.Append(@" ) t1 WHERE FStorage='");
                strSql.Append(EscapeSql(strStockNumber));
                strSql.Append(@"' AND FItemID in (");
                strSql.Append(strIDList);
                strSql.Append(@")) t2");
                dt = MidData.ExecuteDt(strSql.ToString());
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first result row is returned, even when several items or units
                    // produce rows; 0 when there are none.
                    dReturnValue = decimal.Parse(dt.Rows[0]["FCount"].ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetAvailableStockNumber 异常：" + ex.Message);
            }
            return dReturnValue;
        }


        public static DataTable GetAvailableStock(WebshopToStorage storage,
            string strNumIID, string strAuxPropID, string strSkuID)
        {
            DataTable dt = new DataTable();
            try
            {
                // Calls GetInventory with the storage's stock number, shop, item, auxiliary
                // property and SKU; an error leaves the empty table created above.
                SqlParameter[] arrProcParams = GetProcSqlParams(storage.Storage, storage.WebshopID,
                    strNumIID, strAuxPropID, strSkuID);
                dt = MidData.RunTableProc("GetInventory", arrProcParams);
            }
            catch (Exception ex)
            {
                Log.Write("GetAvailableStock 异常：" + ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="error"></param>
        public static void InsertSynchLogIntoERP(WebshopToStorage storage, SynchLog error)
        {
            try
            {
                string strInsert = @"INSERT INTO [IC_SynchLog] ([FCreateTime],[FLogTypeCode],[FWebshopID],[FWebOrderID],[FLogDesc])
                                            VALUES(@create_time,@logtype_code,@webshop_id,@weborder_id,@log_desc)";
                #region sql参数：

                // The creation time is the local clock of this process, not the database server's.
                List<SqlParameter> paraList = new List<SqlParameter>();
                SqlParameter objParaCreateTime = new SqlParameter("@create_time", SqlDbType.DateTime);
                objParaCreateTime.Value = System.DateTime.Now;
                paraList.Add(objParaCreateTime);
                SqlParameter objParaLogTypeCode = new SqlParameter("@logtype_code", SqlDbType.Int);
                objParaLogTypeCode.Value = error.LogTypeCode;
                paraList.Add(objParaLogTypeCode);
                // A null storage is logged with an empty shop ID instead of throwing.
                paraList.Add(new SqlParameter("@webshop_id", (storage == null ? "" : storage.WebshopID)));
                paraList.Add(new SqlParameter("@weborder_id", error.WebOrderID));
                paraList.Add(new SqlParameter("@log_desc", error.LogDesc));


                #endregion              
                MidData.ExecuteSql(strInsert, paraList.ToArray());

            }
            catch (Exception ex)
            {

                System.Diagnostics.Trace.WriteLine("InsertSynchLogIntoERP 异常：" + ex.Message);   //写日志本身失败时不能再写日志，否则无限递归
            }

        }


        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="strTID"></param>
        /// <param name="strBillNo"></param>
        public static void InsertConvertOrderLogIntoERP(WebshopToStorage storage, string strTID, string strBillNo)
        {
            try
            {
                string strInsert = @"INSERT INTO t_Log (FDate,FUserID,FFunctionID,FStatement,FDescription,FMachineName,FIPAddress) 
                                        VALUES (@date,@userID,@functionID,@statement,@description,@machineName,@ip);";
                #region sql参数：

                // Writes an ERP log entry with the fixed user ID 16394, statement 3 and the bill
                // number as FFunctionID; the description joins three localised resource strings
                // around the trade ID and bill number.
                List<SqlParameter> paraList = new List<SqlParameter>();
                SqlParameter objParaCreateTime = new SqlParameter("@date", SqlDbType.DateTime);
                objParaCreateTime.Value = System.DateTime.Now;
                paraList.Add(objParaCreateTime);
                SqlParameter objParaUserID = new SqlParameter("@userID", SqlDbType.Int);
                objParaUserID.Value = 16394;
                paraList.Add(objParaUserID);
                paraList.Add(new SqlParameter("@functionID", strBillNo));
                SqlParameter objParaStatement = new SqlParameter("@statement", SqlDbType.Int);
                objParaStatement.Value = 3;
                paraList.Add(objParaStatement);
                paraList.Add(new SqlParameter("@description",
                    ResManager.LoadKDString("淘宝订单", "004015071931", (SubSystemType)6) + strTID
                    + ResManager.LoadKDString("转换K3网上订单", "004015071932", (SubSystemType)6) + strBillNo
                    + ResManager.LoadKDString("保存成功！", "004015071933", (SubSystemType)6)));
                // Machine name and IP are read through TaoBaoConverter.GetDNS.
                paraList.Add(new SqlParameter("@machineName", TaoBaoConverter.GetDNS("COMPUTERNAME")));
                paraList.Add(new SqlParameter("@ip", TaoBaoConverter.GetDNS("IP")));


                #endregion              
                MidData.ExecuteSql(strInsert, paraList.ToArray());

            }
            catch (Exception ex)
            {
                Log.Write("InsertConvertOrderLogIntoERP 异常" + ex.Message);

            }

        }

        private static SqlParameter[] GetProcSqlParams(string strWebshopID, int iFieldType, int iWhereTableType,
            string strERPFieldName, string strID, int iEntryid)
        {
            // Parameter set for GetWebOrderValue: the trade or line ID, an output @value of up to
            // 500 characters, field type, where-table type, ERP field name and entry index.
            SqlParameter pPara1 = new SqlParameter("@OrderID", strID);
            SqlParameter pPara2 = new SqlParameter("@value", SqlDbType.VarChar, 500);
            pPara2.Direction = ParameterDirection.Output;
            SqlParameter pPara3 = new SqlParameter("@FieldType", SqlDbType.Int);
            pPara3.Direction = ParameterDirection.Input;
            pPara3.Value = iFieldType;
            SqlParameter pPara4 = new SqlParameter("@WhereTableType", SqlDbType.Int);
            pPara4.Direction = ParameterDirection.Input;
            pPara4.Value = iWhereTableType;
            SqlParameter pPara5 = new SqlParameter("@ERPFieldName", strERPFieldName);
            SqlParameter pPara6 = new SqlParameter("@FIndex", SqlDbType.Int);
            pPara6.Direction = ParameterDirection.Input;
            pPara6.Value = iEntryid;
            return new SqlParameter[6] { pPara1, pPara2, pPara3, pPara4, pPara5, pPara6 };
        }

        private static SqlParameter[] GetMaterialProcSqlParams(string strNumIID, string strSKUID, int iHasSku, string strWebshopID)
        {
            // Parameters for GetMaterielValue: item, SKU, has-SKU flag and shop, plus @value
            // declared as a 500-character output.
            SqlParameter pPara1 = new SqlParameter("@NumIID", strNumIID);
            SqlParameter pPara2 = new SqlParameter("@value", SqlDbType.VarChar, 500);
            pPara2.Direction = ParameterDirection.Output;
            SqlParameter pPara3 = new SqlParameter("@SKUID", strSKUID);
            SqlParameter pPara4 = new SqlParameter("@HASSKU", iHasSku);
            SqlParameter pPara5 = new SqlParameter("@WebshopID", strWebshopID);
            return new SqlParameter[5] { pPara1, pPara2, pPara3, pPara4, pPara5 };
        }

        private static SqlParameter[] GetProcSqlParams(string strStorage, string strWebshopID,
            string strNumIID, string strAuxPropID, string strSkuID)
        {
            // Overload for GetInventory, told apart from the other GetProcSqlParams by its five
            // string parameters.
            SqlParameter pPara1 = new SqlParameter("@StockNumber", strStorage);
            SqlParameter pPara2 = new SqlParameter("@value", SqlDbType.VarChar, 500);
            pPara2.Direction = ParameterDirection.Output;
            SqlParameter pPara3 = new SqlParameter("@WebshopID", strWebshopID);
            SqlParameter pPara4 = new SqlParameter("@NumIID", strNumIID);
            SqlParameter pPara5 = new SqlParameter("@AuxPropID", strAuxPropID);
            SqlParameter pPara6 = new SqlParameter("@SKUID", strSkuID);
            return new SqlParameter[6] { pPara1, pPara2, pPara3, pPara4, pPara5, pPara6 };
        }

        private static string ConvertERPFieldToString(int iTemplateType, string strERPFieldName)
        {
            string strReturn = string.Empty;
            DataTable dt = null;
            try
            {
                string strSql = string.Empty;
                // Template type 0 looks up the header caption, any other value the line caption,
                // both in template S01; an unknown field falls back to its own name and an error
                // returns an empty string.
                if (iTemplateType == 0)
                {
                    strSql = @"SELECT FCaption FROM ICTemplate WHERE FID='S01' AND FFieldName='" + EscapeSql(strERPFieldName) + "'";
                }
                else
                {
                    strSql = @"SELECT FHeadCaption AS FCaption FROM ICTemplateEntry WHERE FID='S01' AND FFieldName='" + EscapeSql(strERPFieldName) + "'";
                }
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strReturn = dt.Rows[0]["FCaption"].ToString();
                }
                else
                {
                    strReturn = strERPFieldName;
                }
            }
            catch (Exception ex)
            {

                Log.Write("ConvertERPFieldToString 异常" + ex.Message);
            }
            return strReturn;
        }

        public static void ConvertLog(WebshopToStorage storage, string strValue,
            string strTradeTid, string strERPFieldName, int iTemplateType, ref string strReturnValue)
        {
            // Only the codes -1 to -4 do anything: each is copied into strReturnValue and logged
            // with the field caption; any other value leaves strReturnValue unchanged, so an
            // earlier error code survives a later good value.
            if (strValue.Equals("-1"))
            {
                strReturnValue = "-1";
                Log.Write(storage, strTradeTid, ConvertERPFieldToString(iTemplateType, strERPFieldName), "-1");
            }
            else if (strValue.Equals("-2"))
            {
                strReturnValue = "-2";
                Log.Write(storage, strTradeTid, ConvertERPFieldToString(iTemplateType, strERPFieldName), "-2");
            }
            else if (strValue.Equals("-3"))
            {
                strReturnValue = "-3";
                Log.Write(storage, strTradeTid, ConvertERPFieldToString(iTemplateType, strERPFieldName), "-3");
            }
            else if (strValue.Equals("-4"))
            {
                strReturnValue = "-4";
                Log.Write(storage, strTradeTid, ConvertERPFieldToString(iTemplateType, strERPFieldName), "-4");
            }
        }

        public static string GetERPMaterialCode(string strTaoBaoMaterialID)
        {
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Returns the first mapped material code for the item ID in any shop, or empty;
                // the ID is placed unquoted, so it must be numeric text.
                strSql = @"SELECT top 1 FMATERIELCODE from IC_GoodsToMateriel WHERE FNUMIID=" + strTaoBaoMaterialID;
                dt = MidData.ExecuteDt(strSql);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["FMATERIELCODE"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetERPMaterialCode 异常" + ex.Message);
                return string.Empty;
            }

        }

        internal static int GetUnitIDByWeborder(string strWebShopID, long? lNumiid)
        {
            int iReturn = 0;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Reads FUnitID from the item's mapping in this shop; when that finds no row, a
                // second query with the same filter left-joined to t_MeasureUnit by unit name is
                // tried before giving 0.
                strSql = string.Format(@"SELECT FUnitID FROM IC_GoodsToMateriel WHERE FWebShopID='{0}' AND FNumIID={1}", EscapeSql(strWebShopID), lNumiid);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    iReturn = int.Parse(dt.Rows[0]["FUnitID"].ToString());
                }
                else
                {
                    strSql = string.Format(@"    SELECT  TOP 1 FUnitID FROM IC_GoodsToMateriel  left JOIN t_MeasureUnit ON t_MeasureUnit.FName=IC_GoodsToMateriel.FUnit WHERE FWebShopID='{0}' AND FNumIID={1}", EscapeSql(strWebShopID), lNumiid);
                    dt = MidData.ExecuteDt(strSql);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        iReturn = int.Parse(dt.Rows[0]["FUnitID"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetUnitIDByWeborder 异常" + ex.Message);
            }
            return iReturn;
        }

        internal static string GetValueFromSystemProfile(string strFCategory, string FKey)
        {
            string strReturn = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                strSql = string.Format(@"SELECT FValue FROM t_SystemProfile WHERE FCategory='{0}' AND FKey='{1}'", EscapeSql(strFCategory), EscapeSql(FKey));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strReturn = dt.Rows[0]["FValue"].ToString();
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetValueFromSystemProfile 异常" + ex.Message);
            }
            // A missing value, an empty value or an error is reported as "0", so callers can parse
            // the result as a number.
            return strReturn == string.Empty ? "0" : strReturn;
        }

        private static int GetEntryIDFromOrder(long? lTradeID)
        {
            string strReturn = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // MAX returns one row even for an unknown trade, whose NULL becomes an empty
                // string and then 0; e.g. lines numbered 1 to 3 give 3.
                strSql = string.Format(@"SELECT MAX(FEntryID) AS FEntryID FROM IC_WEBORDER WHERE FTradeID={0}", lTradeID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strReturn = dt.Rows[0]["FEntryID"].ToString();
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetEntryIDFromOrder 异常" + ex.Message);
            }
            return Convert.ToInt32(strReturn == string.Empty ? "0" : strReturn);
        }

        internal static double GetRateFromItenID(long? lItemID)
        {
            // Defaults to a coefficient of 1 when the unit is not found or the query fails, so a
            // missing unit acts as a factor of 1.
            double dReturn = 1;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                strSql = string.Format("SELECT FCoefficient FROM t_MeasureUnit \t WHERE FItemID= '{0}'", lItemID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dReturn = Convert.ToDouble(dt.Rows[0]["FCoefficient"].ToString());
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetRateFromItenID 异常" + ex.Message);
            }
            return dReturn;
        }

        internal static DataTable GetValueFromTrade(long? lFTradeID)
        {
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // ISNULL turns missing amounts into 0; the table is returned only when the trade
                // exists, otherwise null.
                strSql = string.Format(@"SELECT isnull(FTotalFee,0) as FTotalFee,isnull(FPostfee,0) as FPostfee, isnull(FPayment,0) as FPayment,isnull(FExpressagencyFee,0) as FExpressagencyFee FROM IC_Trade WHERE FTID= '{0}'", lFTradeID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt;
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetValueFromTrade 异常" + ex.Message);
            }
            return null;
        }
        internal static DataTable GetValueFromOrder(long? lFTradeID)
        {
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Sums discount, adjustment and total fee over all lines of the trade; the
                // aggregate always yields one row, so an unknown trade gives zeros rather than
                // null.
                strSql = string.Format(@"SELECT ISNULL(SUM(FDiscountFee),0) AS FDiscountFee ,ISNULL(SUM(FAdjustFee),0) AS  FAdjustFee,SUM(ISNULL(FTotalFee,0)) AS FTotalFee  FROM IC_WEBORDER WHERE FTradeID= '{0}'", lFTradeID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt;
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetValueFromOrder 异常" + ex.Message);
            }
            return null;
        }


        internal static double GetValueFromICWebOrder(string strFieldName, long? lFTradeID, string strFEntryID)
        {
            double dReturn = 1;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                strSql = string.Format("SELECT {0} FROM IC_WEBORDER \t WHERE FTradeID= '{1}' and FEntryID='{2}'", strFieldName, lFTradeID, strFEntryID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dReturn = Convert.ToDouble(dt.Rows[0][strFieldName].ToString());
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetValueFromICWebOrder 异常" + ex.Message);
            }
            return dReturn;
        }

  

        public static string GetAppKeyFromWebShopID(string strWebShopID)
        {
            string strReturn = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Returns the shop's FLoginName, the value GetConnectInfo takes as its app key, or
                // empty when the shop is unknown.
                strSql = string.Format("SELECT FLoginName FROM IC_WebshopToStorage \t WHERE FWebShopID= '{0}' ", EscapeSql(strWebShopID));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    strReturn = dt.Rows[0]["FLoginName"].ToString();
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetAppKeyFromWebShopID 异常" + ex.Message);
            }
            return strReturn;
        }
        public static List<string> GetAllWebShopID()
        {
            List<string> lstReturn = new List<string>();
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Returns null, not an empty list, when no active shop exists or the query fails.
                strSql = string.Format(@"SELECT FWebShopID FROM IC_WebshopToStorage WHERE FUnUsed=0");
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        lstReturn.Add(dr["FWebShopID"].ToString());
                    }
                    return lstReturn;
                }
            }
            catch (Exception ex)
            {

                Log.Write("GetAllWebShopID 异常" + ex.Message);
            }
            return null;

        }
        public static void SetSessionKeytoDB(string strWebShopID, string strSessionKey)
        {
            try
            {
                string strSql = string.Empty;
                // Stores the session key for one shop; GetKeyAndSecret, GetConnectInfo and
                // GetStorageInstance read it back from FSessionKey.
                strSql = string.Format(@"UPDATE IC_WebshopToStorage SET FSessionKey='{0}' Where FWebShopID='{1}'", EscapeSql(strSessionKey), EscapeSql(strWebShopID));
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {

                Log.Write("SetSessionKeytoDB 异常" + ex.Message);
            }

        }

        public static bool IsAlreadyDownload(string strTableName, string strFieldName, string strFieldValue)
        {
            //查看固定条件下是否已经下载
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Reads the flag before setting it, so the first call for a value returns false
                // and later calls return true until ResetFIsUpdatedFlag clears the table. Table
                // name, field name and value go into the SQL unquoted, so a text value must arrive
                // already quoted.
                strSql = string.Format(@"SELECT TOP 1 1 FROM {2} WHERE {0}= {1} and FIsUpdated=1", strFieldName, strFieldValue, strTableName);
                dt = MidData.ExecuteDt(strSql);
                strSql = string.Format(@"UPDATE {2} SET FIsUpdated=1  WHERE {0}= {1} ", strFieldName, strFieldValue, strTableName);
                MidData.ExecuteSql(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return true;
                }
                else
                {
   
                    return false;
                }
            }
            catch (Exception ex)
            {

                Log.Write("IsAlreadyDownload 异常" + ex.Message);
                return false;
            }

        }

        public static void ResetFIsUpdatedFlag(string strTableName)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Clears FIsUpdated on every row of the table, so IsAlreadyDownload returns false
                // again for each value once.
                strSql = string.Format(@"UPDATE {0} SET FIsUpdated=0 ", strTableName);
                MidData.ExecuteSql(strSql);

            }
            catch (Exception ex)
            {

                Log.Write("ResetFIsUpdatedFlag 异常" + ex.Message);
            }

        }

        public static void SetStartFromVBFlag(int iFlag)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Writes FSettingValue only; the FSynchChanged code that GetWebshopToStorages
                // tests is not touched here.
                strSql = string.Format(@"UPDATE IC_SynchSetting SET FSettingValue={0} WHERE FSettingName='StartSyncFromVB'", iFlag);
                MidData.ExecuteSql(strSql);

            }
            catch (Exception ex)
            {
                Log.Write("SetStartFromVBFlag 异常" + ex.Message);
            }

        }

        public static int GetStartFromVBFlag()
        {
            string strSql = string.Empty;
            dtFlag = new DataTable();
            try
            {
                // Returns the StartSyncFromVB value, or 0 when the row is missing or on error; a
                // DBNull value makes Convert.ToInt32 throw into the catch.
                strSql = string.Format(@"SELECT FSettingValue FROM   IC_SynchSetting WHERE FSettingName='StartSyncFromVB'");
                dtFlag = MidData.ExecuteDt(strSql);
                if (dtFlag != null && dtFlag.Rows.Count > 0)
                {
                    return Convert.ToInt32(dtFlag.Rows[0]["FSettingValue"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetStartFromVBFlag 异常" + ex.Message);
            }

            dtFlag = null;
            return 0;
        }


        public static bool IsSyncByClientConfigForm()
        {
            string strSql = string.Empty;
            dtFlag = new DataTable();
            try
            {
                strSql = string.Format(@"SELECT FSynchChanged FROM   IC_SynchSetting WHERE FSettingName='StartSyncFromVB'");
                dtFlag = MidData.ExecuteDt(strSql);
                if (dtFlag != null && dtFlag.Rows.Count > 0)
                {
                    // True only for code 100, the same code mode 4 of GetWebshopToStorages
                    // requires.
                    return 100 == Convert.ToInt32(dtFlag.Rows[0]["FSynchChanged"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("IsSyncByClientConfigForm 异常" + ex.Message);
            }

            return false;
        }

        public static int SyncByClientType()
        {
            string strSql = string.Empty;
            dtFlag = new DataTable();
            try
            {
                strSql = string.Format(@"SELECT FSynchChanged FROM   IC_SynchSetting WHERE FSettingName='StartSyncFromVB'");
                dtFlag = MidData.ExecuteDt(strSql);
                if (dtFlag != null && dtFlag.Rows.Count > 0)
                {
                    // Returns the raw code, 0 when missing; modes 3 to 7 of GetWebshopToStorages
                    // each require one of the codes 100 to 104.
                    return Convert.ToInt32(dtFlag.Rows[0]["FSynchChanged"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("SyncByClienType 异常" + ex.Message);
            }

            return 0;


        }
        public static int GetHasSKUFlag()
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Reads the SynchDataBySKU setting as an integer, 0 when the row is missing or
                // unreadable.
                strSql = string.Format(@"SELECT FSettingValue FROM   IC_SynchSetting WHERE FSettingName='SynchDataBySKU'");
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Convert.ToInt32(dt.Rows[0]["FSettingValue"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetHasSKUFlag 异常" + ex.Message);
            }
            return 0;
        }

        public static int GetAreaIDFromName(string strAreaName, int iType, string strParentID)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Matches an area by level type and parent, accepting either the FName or the
                // FName_CHT column, since both tests reuse placeholder {1}; 0 when not found.
                strSql = string.Format(@"SELECT FID FROM IC_Area WHERE FType={0} AND FParentID='{2}' AND (FName='{1}' OR FName_CHT='{1}')", iType, EscapeSql(strAreaName), EscapeSql(strParentID));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return Convert.ToInt32(dt.Rows[0]["FID"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetAreaIDFromName 异常" + ex.Message);
            }
            return 0;
        }

        public static string GetExpressCompanyByID(string strItemID)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // The item ID is inserted unquoted, so it must be numeric text; an empty string
                // means not found.
                strSql = string.Format(@"SELECT FName FROM IC_Logistics WHERE FItemID={0}", strItemID);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return dt.Rows[0]["FName"].ToString();
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetExpressCompanyByID 异常" + ex.Message);
            }
            return string.Empty;
        }

        public static int GetDefaultExpressCompanyIDFromAddress(string strProvice, string strCity, string strCounty)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Province, city and county are inserted unquoted, so each must be numeric text; 0
                // when no default logistics company is set for that area.
                strSql = string.Format(@"SELECT FLogisticsId FROM IC_AreaLogistics  WHERE FProvince={0} AND FCity={1} AND FCounty={2}", strProvice, strCity, strCounty);
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return Convert.ToInt32(dt.Rows[0]["FLogisticsId"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetTradeStarGetDefaultExpressCompanyIDFromAddresstTime 异常" + ex.Message);
            }
            return 0;

        }
        public static DateTime GetTradeStartTime(string strField)
        {
            string strSql = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Reads a date-time setting by name; a missing row, an unparsable value or an
                // error returns the current local time.
                strSql = string.Format(@"  SELECT FSettingValue FROM IC_SynchSetting WHERE FSettingName='{0}'", EscapeSql(strField));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return Convert.ToDateTime(dt.Rows[0]["FSettingValue"]);
                }


            }
            catch (Exception ex)
            {
                Log.Write("GetTradeStartTime 异常" + ex.Message);
            }
            return System.DateTime.Now;

        }

        public static void SetAllGoodsUnVisible()
        {
            string strSql = string.Empty;
            try
            {
                // Hides every goods row of every shop at once; GetOnSaleWebshopGoods sets
                // FIsDisplay back to 1 for each item it writes.
                strSql = string.Format(@"Update IC_WebshopGoods Set FIsDisplay=0");
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {
                Log.Write("SetAllGoodsUnVisible 异常" + ex.Message);
            }
        }

        public static void SetFSyncChangedFlag()
        {
            string strSql = string.Empty;
            try
            {
                // Resets the codes of the StartSyncFromVB and AutoDownload rows to 0; afterwards
                // modes 3 to 7 of GetWebshopToStorages return no shops until a code from 100 to
                // 104 is written again.
                strSql = string.Format(@"  UPDATE IC_SynchSetting SET FSynchChanged=0 WHERE FSettingName IN ('StartSyncFromVB','AutoDownload')");
                MidData.ExecuteSql(strSql);
            }
            catch (Exception ex)
            {
                Log.Write("SetFSyncChangedFlag 异常" + ex.Message);
            }

        }

        /// <summary>
        /// 获取同步任务队列(要同步的时间点队列)
        /// </summary>
        public static List<Dictionary<string, string>> GetSynTimeQueue()
        {
            DataTable dt = new DataTable();
            List<Dictionary<string, string>> lstDictTime = new List<Dictionary<string, string>>();
            // Expands each schedule row into the time points between its begin and end time, each
            // as a one-entry dictionary from the row's shop ID to an HH:mm:ss string.
            string strSql = @"SELECT FInterval,FIntervalUnit,FBeginTime,FEndTime,FWebShopID FROM IC_SynchSettingTime";
            try
            {
                dt = MidData.ExecuteDt(strSql);
                DateTime dtimeBeginTime;
                DateTime dtimeEndTime;
               
                foreach(DataRow dr  in dt.Rows)
                {
                    // Convert.ToDateTime throws on a DBNull begin or end time, and the whole queue
                    // is then reported as null.
                    dtimeBeginTime  = Convert.ToDateTime(dr["FBeginTime"]);
                    dtimeEndTime = Convert.ToDateTime(dr["FEndTime"]);
                    int iInterval = Math.Max(1, parser.NullColumnInt(dr["FInterval"]) ?? 1);//同步间隔，为空或小于 1 时按 1 个单位
                    #region 以小时为单位循环的同步计划
                    // FIntervalUnit "H" steps in hours, "M" in minutes, and any other value,
                    // including empty, in seconds.
                    if (dr["FIntervalUnit"].ToString() == "H")
                    {
                        while (dtimeBeginTime < dtimeEndTime)
                        {
                            // The step is added before an entry is recorded, so the begin time
                            // itself is never listed and the last entry can pass the end time:
                            // 08:00 to 09:00 every 25 minutes gives 08:25, 08:50 and 09:15.
                            dtimeBeginTime = dtimeBeginTime.AddHours(iInterval);
                            Dictionary<string, string> dictTime = new Dictionary<string, string>();                          
                            dictTime[dr["FWebShopID"].ToString()] = dtimeBeginTime.ToString("HH:mm:ss");                           
                            lstDictTime.Add(dictTime);
                        }

                    }
                    #endregion

                    #region 以分钟为单位循环的同步计划
                    else if (dr["FIntervalUnit"].ToString() == "M")
                    {
                        while (dtimeBeginTime < dtimeEndTime)
                        {
                            dtimeBeginTime = dtimeBeginTime.AddMinutes(iInterval);
                            Dictionary<string, string> dictTime = new Dictionary<string, string>();

                            dictTime[dr["FWebShopID"].ToString()] = dtimeBeginTime.ToString("HH:mm:ss");
                            
                            lstDictTime.Add(dictTime);
                        }
                    }
                    #endregion
                    #region 以秒为单位循环的同步计划
                    else
                    {
                        while (dtimeBeginTime < dtimeEndTime)
                        {
                            dtimeBeginTime = dtimeBeginTime.AddSeconds(iInterval);
                            Dictionary<string, string> dictTime = new Dictionary<string, string>();

                            dictTime[dr["FWebShopID"].ToString()] = dtimeBeginTime.ToString("HH:mm:ss");
                         
                            lstDictTime.Add(dictTime);
                        }
                    }
                    #endregion
                }
               
                return lstDictTime;
            }
            catch (Exception ex)
            {

                Log.Write("GetSynTimeQueue 异常" + ex.Message);
                return null;
            }


        }

        public static WebshopToStorage GetStorageInstance(string strWebShopID)
        {
            DataTable dt = new DataTable();
            WebshopToStorage storage = new WebshopToStorage();
            try
            {
                string strSql = string.Empty;
                // Fills storage code, login, password and session key for the shop; WebshopName
                // stays unset. A missing shop still returns the empty object, while an error
                // returns null.
                strSql = string.Format(@"  SELECT FStorage,FLoginName,FPwd,FSessionKey FROM IC_WebshopToStorage WHERE FWebshopID='{0}'", EscapeSql(strWebShopID));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    storage.WebshopID = strWebShopID;
                    storage.Storage = dt.Rows[0]["FStorage"].ToString();
                    storage.LoginName = dt.Rows[0]["FLoginName"].ToString();
                    storage.Password = dt.Rows[0]["FPwd"].ToString();
                    storage.SessionKey = dt.Rows[0]["FSessionKey"].ToString();

                }
                return storage;
            }
            catch (Exception ex)
            {
                Log.Write("GetStorageInstance 异常" + ex.Message);
                return null;
            }

        }

        public static void SaveLogistics(DataTable dtExpress)
        {
            StringBuilder strSql = new StringBuilder();
            foreach (DataRow dr in dtExpress.Rows)
            {
                // One IF NOT EXISTS insert per row is concatenated into a single batch, so
                // existing FNumber rows are left as they are; the code fills FNumber and
                // FHelpCode, the name both name columns. The batch is built outside the try, so a
                // missing column throws to the caller.
                strSql.Append(string.Format(@" IF NOT EXISTS(SELECT 1 FROM IC_Logistics WHERE FNumber='{0}')  INSERT INTO IC_Logistics(FNumber,FName,FName_Cht,FHelpCode,FRegMailNO) VALUES ('{0}','{1}','{1}','{0}','{2}')", EscapeSql(dr["code"].ToString()), EscapeSql(dr["name"].ToString()), EscapeSql(dr["reg_mail_no"].ToString())));
            }
            try
            {
                MidData.ExecuteSql(strSql.ToString());
            }
            catch (Exception ex)
            {
                Log.Write("SaveLogistics 异常" + ex.Message);
            }
        }

        public static void SaveArea(DataTable dtArea)
        {
            StringBuilder strSql = new StringBuilder();
            foreach (DataRow dr in dtArea.Rows)
            {
                // Same batch pattern keyed by area FID; the single name goes into the FName,
                // FName_EN and FName_CHT columns, and existing areas are not updated.
                strSql.Append(string.Format(@" IF NOT EXISTS(SELECT 1 FROM IC_Area WHERE FID='{0}') INSERT INTO IC_Area( FID , FType , FName , FName_EN , FName_CHT , FParentID ,FZipCode) VALUES ('{0}','{1}','{2}','{2}','{2}','{3}','{4}')", EscapeSql(dr["id"].ToString()), EscapeSql(dr["type"].ToString()), EscapeSql(dr["name"].ToString()), EscapeSql(dr["parent_id"].ToString()), EscapeSql(dr["zip"].ToString())));
            }
            try
            {
                MidData.ExecuteSql(strSql.ToString());
            }
            catch (Exception ex)
            {
                Log.Write("SaveArea 异常" + ex.Message);
            }
        }

        internal static int GetStorageIDByFumber(string strFNumber)
        {
            DataTable dt = new DataTable();
            try
            {
                string strSql = string.Empty;
                // Returns the t_Stock FItemID for a stock number, or 0 when the number is unknown
                // or the query fails.
                strSql = string.Format(@"  SELECT FItemID FROM t_Stock WHERE FNumber='{0}'", EscapeSql(strFNumber));
                dt = MidData.ExecuteDt(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    return Convert.ToInt32(dt.Rows[0]["FItemID"]);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.Write("GetTradeStartTime 异常" + ex.Message);
                return 0;
            }
        }
    }

}
