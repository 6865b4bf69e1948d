using Kingdee.Order100.SDK;
using Kingdee.Order100.SDK.Model;
using Kingdee.Order100.SDK.Request;
using Kingdee.Order100.SDK.Response;
using Kingdee.Order100.SDK.Unit;
using PellaTra;
using Jayrock.Json.Conversion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZenreNor
{
    /// <summary>
    /// 网店订单接入数据库操作类。
    /// </summary>
    public class OrderDbContextService
    {
        /// <summary>
        /// 执行监控指
        /// </summary>
        private static int getNetShopsRunNum = 0;
        /// <summary>
        /// These counters and getNetShopsRunNum above drive the retry in their matching Get*
        /// method: the method increments its counter on entry, resets it to 0 after a successful
        /// request, and on an exception calls itself again while the counter is below 3, otherwise
        /// rethrows. Because the counters are static, one counter is shared by every instance and
        /// thread. A counter left at 3 after a failed run means the next call starts at 4 and gets
        /// a single attempt before rethrowing, until a success resets it to 0.
        /// </summary>
        private static int getNetOrdersRunNum = 0;
        private static int getNetIncrementOrdersRunNum = 0;
        private static int getItemsOnsaleRunNum = 0;
        private static int getItemDetailRunNum = 0;
        private static int getTokenRunNum = 0;
        /// <summary>
        /// 源主数据库连接配置参数
        /// </summary>
        private KISPropsStringParser mSourceKISPropsStringParser;
        /// <summary>
        /// 取消操作令牌
        /// </summary>
        private CancellationTokenSource mCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// API请求基础url
        /// </summary>
        private string mApiBaseUri = "http://203.0.113.10/sandbox/";
        /// <summary>
        /// 订单取消状态
        /// </summary>
        private string mTradeStatus = "";
        /// <summary>
        /// 页数
        /// </summary>
        private int mPageSize = 1;
        /// <summary>
        /// 分页页码
        /// </summary>
        private int mPageNo = 1;
        /// <summary>
        /// appkey
        /// </summary>
        private string mAppKey = "your-app-key";
        /// <summary>
        ///secret
        /// </summary>
        private string mAppSecret = "your-app-secret";
        /// <summary>
        /// 开始修改时间
        /// </summary>
        private DateTime mStartCreated = new DateTime(1900, 1, 1);
        /// <summary>
        /// 结束修改时间
        /// </summary>
        private DateTime mEndCreated = new DateTime(1900, 1, 1);
        /// <summary>
        /// 软件是否是非正式版
        /// </summary>
        private int mIsNoDemo = 0;
        /// <summary>
        /// 产品代码
        /// </summary>
        private string mSoftwareCode = string.Empty;
        /// <summary>
        /// 产品序列号
        /// </summary>
        private string mSoftwareNumber = string.Empty;
        /// <summary>
        /// 公司名称
        /// </summary>
        private string mCompanyName = "examplecompany";
        /// <summary>
        /// 公司代码
        /// </summary>
        private string mCompanyCode = "examplecode";
        /// <summary>
        /// 令牌信息
        /// </summary>
        private string mToken = string.Empty;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="sourceKISPropsStringParser">分析产品代码和序列号字符串，对外暴露具体的属性。</param>
        /// <param name="isNoDemo">软件是否是非正式版</param>
        /// <param name="softwareCode">产品代码</param>
        /// <param name="softwareNumber">序列号</param>
        /// <param name="companyName">公司名称</param>
        /// <param name="companyCode">公司代码</param>
        /// <param name="apiBaseUri">基础url</param>
        /// <param name="appKey">appkey</param>
        /// <param name="appSecret">appSecret</param>
        public OrderDbContextService(KISPropsStringParser sourceKISPropsStringParser, int isNoDemo
                                , string softwareCode = ""
                                , string softwareNumber = ""
                                , string companyName = ""
                                , string companyCode = ""
                                , string apiBaseUri = ""
                                , string appKey = ""
                                , string appSecret = "")
        {
            //原数据源代表的连接信息类
            if (sourceKISPropsStringParser != null)
            {
                // When null is passed the field stays null, and GetOrderDbContext then falls back
                // to its fixed integrated-security connection instead of the parser's connection
                // details.
                mSourceKISPropsStringParser = sourceKISPropsStringParser;
            }

            //软件是否是正式版
            mIsNoDemo = isNoDemo;
            // An explicit softwareCode takes priority; otherwise the parser's SoftwareCode is
            // used, and with neither the field stays string.Empty. The value is one of the five
            // comma-joined fields GetToken sends, so it has to be settled before the first token
            // request.
            if (!string.IsNullOrEmpty(softwareCode))
            {
                mSoftwareCode = softwareCode;
            }
            else
            {
                if (sourceKISPropsStringParser != null)
                {
                    mSoftwareCode = sourceKISPropsStringParser.SoftwareCode;
                }
            }
            // Same priority rule as for the code above: the argument first, then the parser's
            // SoftwareNumber, else string.Empty; the value also ends up in the GetToken payload.
            if (!string.IsNullOrEmpty(softwareNumber))
            {
                mSoftwareNumber = softwareNumber;
            }
            else
            {
                if (sourceKISPropsStringParser != null)
                {
                    mSoftwareNumber = sourceKISPropsStringParser.SoftwareNumber;
                }
            }
            // An empty name or code keeps the field's initial value, which then goes into the
            // GetToken payload unchanged; unlike code and number, these two have no parser
            // fallback.
            if (!string.IsNullOrEmpty(companyName))
            {
                mCompanyName = companyName;
            }
            if (!string.IsNullOrEmpty(companyCode))
            {
                mCompanyCode = companyCode;
            }
            // Every URL is built by string.Format("{0}...") with a relative segment such as
            // "rest", "shop/list" or "OAuth/GetToken", so the base must end in "/". A base ending
            // in "api" becomes "api/" and then yields "api/rest" rather than "apirest"; an empty
            // argument keeps the initial base, which already ends in "/".
            if (!string.IsNullOrEmpty(apiBaseUri))
            {
                mApiBaseUri = apiBaseUri;
                if (!mApiBaseUri.EndsWith("/"))
                {
                    mApiBaseUri += "/";
                }
            }
            // The key and secret go to every SDK client built in the Get* methods and are used to
            // sign the hand-built requests in GetToken and OpenNetShopUri; empty arguments keep
            // the initial field values.
            if (!string.IsNullOrEmpty(appKey))
            {
                mAppKey = appKey;
            }
            if (!string.IsNullOrEmpty(appSecret))
            {
                mAppSecret = appSecret;
            }
        }

        /// <summary>
        /// 获取或设置等待执行服务的操作取消通知令牌。
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get { return mCancellationTokenSource; }
            // The setter replaces the stored source without disposing the previous one, so a
            // caller that swaps it keeps ownership of the old instance.
            set { mCancellationTokenSource = value; }
        }

        /// <summary>
        /// 打开网店授权页面
        /// </summary>
        public void OpenNetShopUri()
        {
            //获取令牌
            mToken = GetToken();
            // A new token is requested on every call and overwrites the cached mToken, whereas the
            // Get* methods reuse a cached one. If the token comes back empty nothing is opened; an
            // exception GetToken rethrows after its third attempt is not caught here and reaches
            // the caller.
            if (string.IsNullOrEmpty(mToken))
            {
                return;
            }

            // The signature is computed by KisUnits.SignOrder100Request over the dictionary as it
            // stands when called, that is from_node_id, app_key and timestamp, and only then
            // stored under "sign"; moving the sign line earlier or adding a parameter after it
            // would send values the computed signature was not built from.
            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
            paramsDictionary.Add("from_node_id", mToken);
            paramsDictionary.Add("app_key", mAppKey);
            // DateTime.Now is local time, so the timestamp carries the machine's clock and time
            // zone; GetToken builds its timestamp from the same source and pattern.
            paramsDictionary.Add("timestamp", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//时间格式必须是这样
            paramsDictionary.Add("sign", KisUnits.SignOrder100Request(paramsDictionary, mAppSecret, true));//签名
            // The signed parameters and the base plus "shop/list" are combined into one GET URL,
            // so everything the page needs, the token included, travels in that URL.
            string url = WebUtils.BuildGetUrl(string.Format("{0}shop/list", mApiBaseUri), paramsDictionary);
            // Process.Start is given the URL itself, so the shell's default handler for it opens
            // the page; the method returns at once without waiting for the user to finish there.
            Process.Start(url);
        }

        /// <summary>
        /// 获取同步日志信息
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="runType"></param>
        /// <param name="runDateTime"></param>
        /// <returns></returns>
        public int GetUpdateProcInfoRunFlag(int netShopFID, string runType, DateTime runDateTime)
        {
            // Callers read only the value 1 as "day finished"; 0 is returned for a missing row, an
            // unfinished day, a null context and any exception alike, so each of those cases leads
            // the daily order loop to fetch that day again.
            int runFlag = 0;
            try
            {
                // Each call opens its own context and disposes it at the end of the using block,
                // so this lookup only sees what has already been saved to the database.
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return runFlag;
                    }
                    // Rows match on the shop's fid through the NetShop navigation, the exact
                    // runType and the calendar day only, with Year, Month and Day compared
                    // separately; a call at 15:30 therefore finds a row stored for 00:00 of the
                    // same day. If several rows match, FirstOrDefault takes whichever the database
                    // returns first.
                    Model.UpdateProcInfo curUpdateProcInfo = orderDbContext.UpdateProcInfos.Where(item => item.NetShop.fid == netShopFID
                        && item.RunType == runType
                        && item.RunDateTime.Year == runDateTime.Year
                        && item.RunDateTime.Month == runDateTime.Month
                        && item.RunDateTime.Day == runDateTime.Day).FirstOrDefault();
                    if (curUpdateProcInfo != null)
                    {
                        // The stored flag is returned as is; the daily order loop writes 1 for a
                        // finished day and 0 for a failed one.
                        runFlag = curUpdateProcInfo.RunFlag;
                    }
                }
            }
            catch
            {

            }
            // An exception inside the try, such as a lost connection, is discarded and leaves
            // runFlag at 0, the same value as "not yet run".
            return runFlag;
        }
        /// <summary>
        /// 插入或更新同步日志信息
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="runType"></param>
        /// <param name="runDateTime"></param>
        /// <param name="runFlag"></param>
        /// <returns></returns>
        public bool InsertOrUpdateUpdateProcInfo(int netShopFID, string runType, DateTime runDateTime, int runFlag)
        {
            // As with every bool method here, the result means "failed": true for a null context
            // or any exception, false once SaveChanges has gone through.
            bool isError = false;
            try
            {
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }
                    // Uses the same shop, type and calendar-day match as GetUpdateProcInfoRunFlag,
                    // so repeated calls for one day update the first matching row instead of
                    // adding another, and the reader and writer look at the same set of rows.
                    Model.UpdateProcInfo curUpdateProcInfo = orderDbContext.UpdateProcInfos.Where(item => item.NetShop.fid == netShopFID
                        && item.RunType == runType
                        && item.RunDateTime.Year == runDateTime.Year
                        && item.RunDateTime.Month == runDateTime.Month
                        && item.RunDateTime.Day == runDateTime.Day).FirstOrDefault();
                    if (curUpdateProcInfo == null)
                    {
                        // The shop is looked up again by fid inside this context; if no shop with
                        // that fid is stored, the new log row is given a null NetShop.
                        orderDbContext.UpdateProcInfos.Add(new Model.UpdateProcInfo
                        {
                            NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault(),
                            RunType = runType,
                            RunFlag = runFlag,
                            RunDateTime = runDateTime,
                            RunModifyDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        curUpdateProcInfo.NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault();
                        curUpdateProcInfo.RunType = runType;
                        curUpdateProcInfo.RunFlag = runFlag;
                        // RunDateTime takes the caller's full value, so the stored time of day
                        // follows the latest call while the matched day stays the same;
                        // RunModifyDateTime records when the row was last written.
                        curUpdateProcInfo.RunDateTime = runDateTime;
                        curUpdateProcInfo.RunModifyDateTime = System.DateTime.Now;
                    }
                    // One SaveChanges commits either the insert or the update; a failure there,
                    // like any other exception in the try, turns into a true result.
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                // The exception itself is discarded; callers learn only that the write failed, not
                // why.
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 获取系统参数值
        /// </summary>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetSystemProfileValue(string category, string key)
        {
            string fvalue = string.Empty;
            try
            {
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return fvalue;
                    }
                    // Matches on exact category and key. A missing row, a null context and an
                    // exception all yield string.Empty, so an empty result cannot tell an unset
                    // value from a failed read; a row whose FValue is null returns null rather
                    // than empty.
                    Model.SystemProfile curSystemProfile = orderDbContext.SystemProfiles.Where(item => item.FCategory == category
                        && item.FKey == key).FirstOrDefault();
                    if (curSystemProfile != null)
                    {
                        fvalue = curSystemProfile.FValue;
                    }
                }
            }
            catch
            {
                // An exception raised after fvalue was set, for example while the context is
                // disposed, still ends with string.Empty being returned.
                fvalue = string.Empty;
            }
            return fvalue;
        }
        /// <summary>
        /// 插入或更新共用参数值
        /// </summary>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <param name="fvalue"></param>
        /// <param name="description"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        public bool InsertOrUpdateSystemProfileValue(string category, string key, string fvalue, string description = "", bool readOnly = false)
        {
            bool isError = false;
            try
            {
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        // A null context counts as a failed write, as in the other write methods.
                        return true;
                    }
                    // Upsert keyed on category and key with the same exact match as
                    // GetSystemProfileValue, so a value written here is the one that method reads
                    // back.
                    Model.SystemProfile curSystemProfile = orderDbContext.SystemProfiles.Where(item => item.FCategory == category
                        && item.FKey == key).FirstOrDefault();
                    if (curSystemProfile == null)
                    {
                        orderDbContext.SystemProfiles.Add(new Model.SystemProfile
                        {
                            FCategory = category,
                            FKey = key,
                            FValue = fvalue,
                            FDescription = description,
                            FReadOnly = readOnly
                        });
                    }
                    else
                    {
                        // An update overwrites every column with the arguments whatever the row's
                        // current FReadOnly is; because description and readOnly default to "" and
                        // false, a call that omits them clears a stored description and resets the
                        // flag.
                        curSystemProfile.FCategory = category;
                        curSystemProfile.FKey = key;
                        curSystemProfile.FValue = fvalue;
                        curSystemProfile.FDescription = description;
                        curSystemProfile.FReadOnly = readOnly;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 插入或更新商店信息。
        /// </summary>
        /// <returns></returns>
        public bool InsertOrUpdateTNNetShopFromOrder100TaskAsync()
        {
            // Shops come only from the API through GetNetShops; nothing here removes a stored shop
            // that the API no longer lists.
            bool isError = false;
            try
            {
                //订单交易处理
                NetShopResponse netShopResult = GetNetShops();
                // A null response, an API error flag and a null list are each failures (true),
                // whereas an empty list further down counts as success with nothing written.
                if (netShopResult == null)
                {
                    return true;
                }
                if (netShopResult.IsError)
                {
                    return true;
                }
                if (netShopResult.NetShops == null)
                {
                    return true;
                }
                // An empty list returns false before any database work, so a merchant with no
                // shops is not reported as an error.
                if (netShopResult.NetShops.Count <= 0)
                {
                    return false;
                }
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Each shop is matched on fid and saved on its own with SaveChanges inside the
                    // loop, so shops handled before one that throws stay stored while the rest of
                    // the list is skipped and the method returns true.
                    foreach (NetShop netShop in netShopResult.NetShops)
                    {
                        Model.NetShop curNetShop = orderDbContext.NetShops.Where(item => item.fid == netShop.fid).FirstOrDefault();
                        if (curNetShop == null)
                        {
                            // HandlerStatus 1 marks a row inserted in this pass and 2 a row
                            // updated; every upsert in this class follows that pair, and both
                            // timestamps start as the current local time.
                            orderDbContext.NetShops.Add(new Model.NetShop
                            {
                                fid = netShop.fid,
                                fuserID = netShop.fuserID,
                                fguid = netShop.fguid,
                                fnick = netShop.fnick,
                                fshopName = netShop.fshopName,
                                fshopTypeName = netShop.fshopTypeName,
                                ftypenamezhcn = netShop.ftypenamezhcn,
                                fremark = netShop.fremark,
                                HandlerStatus = 1,
                                CreatedDateTime = System.DateTime.Now,
                                ModifiedDateTime = System.DateTime.Now
                            });
                        }
                        else
                        {
                            // An existing shop is rewritten with no change check, so HandlerStatus
                            // becomes 2 and ModifiedDateTime moves forward on every run even when
                            // the API data is the same.
                            curNetShop.fid = netShop.fid;
                            curNetShop.fuserID = netShop.fuserID;
                            curNetShop.fguid = netShop.fguid;
                            curNetShop.fnick = netShop.fnick;
                            curNetShop.fshopName = netShop.fshopName;
                            curNetShop.fshopTypeName = netShop.fshopTypeName;
                            curNetShop.ftypenamezhcn = netShop.ftypenamezhcn;
                            curNetShop.fremark = netShop.fremark;
                            curNetShop.HandlerStatus = 2;
                            // CreatedDateTime is assigned its own stored value, so the first
                            // insert time is kept; the update branches throughout this class do
                            // the same.
                            curNetShop.CreatedDateTime = curNetShop.CreatedDateTime;
                            curNetShop.ModifiedDateTime = System.DateTime.Now;
                        }
                        orderDbContext.SaveChanges();
                    }
                }
                if (netShopResult.NetShops.Count <= 0)
                {
                    return true;
                }
            }
            catch
            {
                // GetNetShops rethrows after its third failed attempt; that exception, like any
                // database error, ends here and becomes true.
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 获取指定天数内网店订单信息并写入自定义数据库。
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <param name="tradeStatus"></param>
        /// <param name="isIncrementTrade"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNAllTradeFromOrder100TaskAsync(int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
                           , string tradeStatus = "", bool isIncrementTrade = false)
        {
            // isError gathers failures across all shops and days and is never reset to false,
            // while isSubError holds only the latest call's result.
            bool isError = false;
            bool isSubError = false;
            try
            {
                // This context is used only to enumerate NetShops; each shop's fetch opens its own
                // contexts, which are therefore open while this enumeration is still running.
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }
                    bool isExistNoCloseOrder = false;
                    //如果开始时间是之前的，说明取的是两者间隔的天数，逐天进行处理
                    if (startCreated < endCreated && startCreated < DateTime.Today)
                    {
                        // Range mode, chosen when start is before end and before today's midnight.
                        // Every stored shop walks the range one calendar day at a time, and its
                        // progress per day is kept in the sync log under type "Order".
                        foreach (Model.NetShop netShop in orderDbContext.NetShops)
                        {
                            // The cursors are copied per shop so that every shop walks the full
                            // range from startCreated.
                            DateTime tempStartCreated = startCreated;
                            DateTime tempEndCreated = endCreated;
                            // The walk stops once the cursor reaches endCreated or passes today's
                            // midnight. With start at D 00:00 and end at D+2 00:00, days D and D+1
                            // run and D+2 ends the loop. AddDays keeps the time of day, so a start
                            // at 08:00 moves to 08:00 on each day; then today is never visited,
                            // since today 08:00 is later than DateTime.Today.
                            while (tempStartCreated < endCreated && tempStartCreated <= DateTime.Today)
                            {
                                // Each window runs from the cursor to 23:59:59 of the cursor's
                                // day, so endCreated only decides which days are visited: with end
                                // at D+1 12:00, the last window still reaches D+1 23:59:59.
                                tempEndCreated = new DateTime(tempStartCreated.Year, tempStartCreated.Month, tempStartCreated.Day, 23, 59, 59);
                                // A day already logged with RunFlag 1 for this shop is skipped
                                // without any API call, which lets a rerun resume where an earlier
                                // one stopped.
                                int runFlag = GetUpdateProcInfoRunFlag(netShop.fid, "Order", tempStartCreated);
                                if (runFlag == 1)
                                {
                                    tempStartCreated = tempStartCreated.AddDays(1);
                                    continue;
                                }

                                // Reset before each day because the page methods only ever set the
                                // flag to true; without this, one open trade would keep every
                                // later day of this shop from being marked done.
                                isExistNoCloseOrder = false;
                                // The incremental path selects trades by modification time, the
                                // other by creation time; see GetNetIncrementOrders and
                                // GetNetOrders.
                                if (isIncrementTrade)
                                {
                                    isSubError = InsertOrUpdateTNIncrementTradeFromOrder100TaskAsync(ref isExistNoCloseOrder, netShop.fid, pageSize, pageNo, tempStartCreated, tempEndCreated);
                                }
                                else
                                {
                                    isSubError = InsertOrUpdateTNTradeFromOrder100TaskAsync(ref isExistNoCloseOrder, netShop.fid, pageSize, pageNo, tempStartCreated, tempEndCreated);
                                }
                                if (isSubError)
                                {
                                    isError = isSubError;
                                    //如果报错了，则当日任务未完成，重新触发时需要重新执行
                                    InsertOrUpdateUpdateProcInfo(netShop.fid, "Order", tempStartCreated, 0);
                                    // A failed day is logged with flag 0 so the next run retries
                                    // it, and the walk continues with the next day rather than
                                    // stopping; the result of the log write itself is not checked.
                                    tempStartCreated = tempStartCreated.AddDays(1);
                                    continue;
                                }
                                else
                                {
                                    //执行完毕，不报错可以设置为已执行
                                    if (!isExistNoCloseOrder && tempStartCreated != DateTime.Today)
                                    {
                                        // A day is marked done only if it raised no error, every
                                        // fetched trade was in one of the three closed states, and
                                        // the cursor is not exactly today's midnight. A day with
                                        // an open trade is left unmarked, so later runs fetch it
                                        // again until all its trades are closed.
                                        InsertOrUpdateUpdateProcInfo(netShop.fid, "Order", tempStartCreated, 1);
                                    }
                                }
                                tempStartCreated = tempStartCreated.AddDays(1);
                            }
                        }
                    }
                    else
                    {
                        //如果开始时间是当日及之后的，转化为开始时间的次日，便于开始时间内的订单可以取到
                        if (startCreated.Date >= DateTime.Today)
                        {
                            // Single-window mode. When the start's date is today or later, end
                            // becomes start plus 24 hours, so a start of today 09:00 gives the
                            // window today 09:00 to tomorrow 09:00. An earlier start that is not
                            // before end keeps the caller's end. With both dates left at default,
                            // end stays default and the per-shop method leaves the window fields
                            // unchanged.
                            endCreated = startCreated.AddDays(1);
                        }

                        // No sync log is read or written in this mode, so each call fetches every
                        // stored shop again for the whole window.
                        foreach (Model.NetShop netShop in orderDbContext.NetShops)
                        {
                            isExistNoCloseOrder = false;
                            if (isIncrementTrade)
                            {
                                isSubError = InsertOrUpdateTNIncrementTradeFromOrder100TaskAsync(ref isExistNoCloseOrder, netShop.fid, pageSize, pageNo, startCreated, endCreated);
                            }
                            else
                            {
                                isSubError = InsertOrUpdateTNTradeFromOrder100TaskAsync(ref isExistNoCloseOrder, netShop.fid, pageSize, pageNo, startCreated, endCreated);
                            }
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                            else
                            {
                                //执行完毕
                            }
                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期获取网店订单信息并写入自定义数据库。
        /// </summary>
        /// <param name="isExistNoCloseOrder"></param>
        /// <param name="netShopFID"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <param name="tradeStatus"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNTradeFromOrder100TaskAsync(ref bool isExistNoCloseOrder, int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
            , string tradeStatus = "")
        {
            // Works in two steps: a one-row probe to read TotalResults, then one page or all pages
            // through the page method, which fetches its page again.
            bool isError = false;
            bool isSubError = false;
            try
            {
                // The probe asks for page 1 with page size 1, so only a single trade comes back
                // while TotalResults still reports the full count.
                mPageSize = 1;
                mPageNo = 1;
                // A default date leaves the instance field as it was, so a call without dates
                // reuses the window of an earlier call on this instance, or the constructor's
                // initial value, which GetNetOrders treats as "no bound".
                if (startCreated != default(DateTime))
                {
                    mStartCreated = startCreated;
                }
                if (endCreated != default(DateTime))
                {
                    mEndCreated = endCreated;
                }
                // An empty tradeStatus likewise keeps whatever status an earlier call stored, and
                // that status is sent with the probe.
                if (!string.IsNullOrEmpty(tradeStatus))
                {
                    mTradeStatus = tradeStatus;
                }
                //订单交易处理
                TradesSoldGetResponse tradeResult = GetNetOrders(netShopFID, mTradeStatus);
                // A null response, an API error and a null list are failures (true); the null case
                // includes GetNetOrders returning null when no token can be obtained.
                if (tradeResult == null)
                {
                    return true;
                }
                if (tradeResult.IsError)
                {
                    return true;
                }
                if (tradeResult.Trades == null)
                {
                    return true;
                }
                var totalResults = tradeResult.TotalResults;
                // Zero matches is success with nothing written, which the daily loop then treats
                // as a clean day.
                if (totalResults <= 0)
                {
                    return false;
                }
                // Page size is clamped: 0, negatives and anything above 100 become 100, while 1 to
                // 100 pass unchanged.
                if (pageSize <= 0 || pageSize > 100)
                {
                    pageSize = 100;
                }
                if (pageNo > 0)
                {
                    // A positive pageNo fetches only that page, and a page that starts past the
                    // last result is reported as failure. With 250 results and size 100, page 3
                    // starts at 200 and runs, while page 4 starts at 300 and returns true.
                    if (((pageNo - 1) * pageSize) >= totalResults)
                    {
                        return true;
                    }
                    isError = InsertOrUpdateTNTradeFromOrder100ForPageTaskAsync(ref isExistNoCloseOrder, netShopFID, pageSize, pageNo, startCreated, endCreated, tradeStatus);
                }
                else
                {
                    // With pageNo 0 all pages are fetched; totalPageNo holds how many results the
                    // pages so far cover. For 250 results and size 100, pages 1, 2 and 3 run,
                    // coverage reaches 300 and the loop ends.
                    int totalPageNo = 0;
                    while (totalPageNo < totalResults)
                    {
                        pageNo++;
                        // Each page call refetches from the API with the page number and size it
                        // writes into the shared fields; a page failure is remembered but later
                        // pages are still fetched.
                        isSubError = InsertOrUpdateTNTradeFromOrder100ForPageTaskAsync(ref isExistNoCloseOrder, netShopFID, pageSize, pageNo, startCreated, endCreated, tradeStatus);
                        totalPageNo = pageNo * pageSize;
                        if (isSubError)
                        {
                            isError = isSubError;
                        }
                        else
                        {

                        }
                    }
                }
            }
            catch
            {
                // Exceptions rethrown by GetNetOrders after its third attempt end here and become
                // true.
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期获取网店增量订单信息并写入自定义数据库。
        /// </summary>
        /// <param name="isExistNoCloseOrder"></param>
        /// <param name="netShopFID"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <param name="tradeStatus"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNIncrementTradeFromOrder100TaskAsync(ref bool isExistNoCloseOrder, int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
            , string tradeStatus = "")
        {
            // Mirrors the method above step for step; the only difference is that both the probe
            // and the pages call GetNetIncrementOrders, which selects by modification time rather
            // than creation time.
            bool isError = false;
            bool isSubError = false;
            try
            {
                // The probe sets the shared page fields to page 1 of size 1; the page method
                // overwrites them again before each page fetch.
                mPageSize = 1;
                mPageNo = 1;
                if (startCreated != default(DateTime))
                {
                    mStartCreated = startCreated;
                }
                if (endCreated != default(DateTime))
                {
                    mEndCreated = endCreated;
                }
                if (!string.IsNullOrEmpty(tradeStatus))
                {
                    mTradeStatus = tradeStatus;
                }
                //订单交易处理
                TradesSoldIncrementGetResponse tradeResult = GetNetIncrementOrders(netShopFID, mTradeStatus);
                // A null response, an API error and a null list fail, including the null returned
                // when no token can be obtained.
                if (tradeResult == null)
                {
                    return true;
                }
                if (tradeResult.IsError)
                {
                    return true;
                }
                if (tradeResult.Trades == null)
                {
                    return true;
                }
                var totalResults = tradeResult.TotalResults;
                if (totalResults <= 0)
                {
                    return false;
                }
                if (pageSize <= 0 || pageSize > 100)
                {
                    pageSize = 100;
                }
                if (pageNo > 0)
                {
                    // Same range check as the non-incremental method: a page whose first row,
                    // (pageNo − 1) × pageSize, is at or beyond TotalResults returns true.
                    if (((pageNo - 1) * pageSize) >= totalResults)
                    {
                        return true;
                    }
                    isError = InsertOrUpdateTNIncrementTradeFromOrder100ForPageTaskAsync(ref isExistNoCloseOrder, netShopFID, pageSize, pageNo, startCreated, endCreated, tradeStatus);
                }
                else
                {
                    int totalPageNo = 0;
                    // Same loop: for 250 results at size 100, pages 1, 2 and 3 are each fetched
                    // again by the incremental page method.
                    while (totalPageNo < totalResults)
                    {
                        pageNo++;
                        isSubError = InsertOrUpdateTNIncrementTradeFromOrder100ForPageTaskAsync(ref isExistNoCloseOrder, netShopFID, pageSize, pageNo, startCreated, endCreated, tradeStatus);
                        totalPageNo = pageNo * pageSize;
                        if (isSubError)
                        {
                            isError = isSubError;
                        }
                        else
                        {

                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期按分页获取网店订单信息并写入自定义数据库。
        /// </summary>
        /// <returns></returns>
        public bool InsertOrUpdateTNTradeFromOrder100ForPageTaskAsync(ref bool isExistNoCloseOrder, int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
            , string tradeStatus = "")
        {
            // Only positive sizes and page numbers, non-default dates and a non-empty status
            // replace the shared fields. GetNetOrders reads those fields rather than this method's
            // parameters, so these assignments have to run before the fetch, and a zero or default
            // argument keeps the previous value.
            if (pageSize > 0)
            {
                mPageSize = pageSize;
            }
            if (pageNo > 0)
            {
                mPageNo = pageNo;
            }
            if (startCreated != default(DateTime))
            {
                mStartCreated = startCreated;
            }
            if (endCreated != default(DateTime))
            {
                mEndCreated = endCreated;
            }
            if (!string.IsNullOrEmpty(tradeStatus))
            {
                mTradeStatus = tradeStatus;
            }


            bool isError = false;
            bool isSubError = false;
            try
            {
                //订单交易处理
                TradesSoldGetResponse tradeResult = GetNetOrders(netShopFID, mTradeStatus);
                // A null response, an API error and a null list fail; an empty page further down
                // is success.
                if (tradeResult == null)
                {
                    return true;
                }
                if (tradeResult.IsError)
                {
                    return true;
                }
                if (tradeResult.Trades == null)
                {
                    return true;
                }
                if (tradeResult.Trades.Count <= 0)
                {
                    return false;
                }

                // This context tracks the page's trades; each sub-order, promotion and service
                // order is written through its own separate context.
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Trades are processed in response order and saved one by one, so an exception
                    // partway leaves the earlier trades of the page stored and skips the rest.
                    foreach (Trade trade in tradeResult.Trades)
                    {
                        // Only TRADE_FINISHED, TRADE_AUTOMATIC_CLOSED and TRADE_MANUAL_CLOSED, in
                        // any letter case, count as closed; any other status sets
                        // isExistNoCloseOrder, which keeps the daily loop from marking the day
                        // done.
                        if ("TRADE_FINISHED" == trade.Status.ToUpper()
                            || "TRADE_AUTOMATIC_CLOSED" == trade.Status.ToUpper()
                            || "TRADE_MANUAL_CLOSED" == trade.Status.ToUpper())
                        {
                            //订单关闭
                        }
                        else
                        {
                            // The flag is only ever set here, never cleared; the daily loop clears
                            // it before each day.
                            isExistNoCloseOrder = true;
                        }

                        // The trade id is both the upsert key below and the link every child
                        // upsert uses to find this trade again.
                        string tid = trade.Tid;
                        // Trades match on Tid alone, not on shop, so a Tid that comes back for
                        // another shop reuses the same row and, when its Modified differs,
                        // re-links it to that shop.
                        Model.Trade curTrade = orderDbContext.Trades.Where(item => item.Tid == tid).FirstOrDefault();
                        if (curTrade == null)
                        {
                            // A new trade copies every mapped field from the API model, links to
                            // the shop by fid and starts with HandlerStatus 1.
                            orderDbContext.Trades.Add(new Model.Trade
                            {
                                AdjustFee = trade.AdjustFee,
                                AlipayId = trade.AlipayId,
                                AlipayNo = trade.AlipayNo,
                                AlipayUrl = trade.AlipayUrl,
                                AlipayWarnMsg = trade.AlipayWarnMsg,
                                AreaId = trade.AreaId,
                                AvailableConfirmFee = trade.AvailableConfirmFee,
                                BuyerAlipayNo = trade.BuyerAlipayNo,
                                BuyerArea = trade.BuyerArea,
                                BuyerCodFee = trade.BuyerCodFee,
                                BuyerEmail = trade.BuyerEmail,
                                BuyerFlag = trade.BuyerFlag,
                                BuyerMemo = trade.BuyerMemo,
                                BuyerMessage = trade.BuyerMessage,
                                BuyerNick = trade.BuyerNick,
                                BuyerObtainPointFee = trade.BuyerObtainPointFee,
                                BuyerRate = trade.BuyerRate,
                                CanRate = trade.CanRate,
                                CodFee = trade.CodFee,
                                CodStatus = trade.CodStatus,
                                CommissionFee = trade.CommissionFee,
                                ConsignTime = trade.ConsignTime,
                                Created = trade.Created,
                                CreditCardFee = trade.CreditCardFee,
                                DiscountFee = trade.DiscountFee,
                                EndTime = trade.EndTime,
                                ExpressAgencyFee = trade.ExpressAgencyFee,
                                HasBuyerMessage = trade.HasBuyerMessage,
                                HasPostFee = trade.HasPostFee,
                                HasYfx = trade.HasYfx,
                                Iid = trade.Iid,
                                InvoiceName = trade.InvoiceName,
                                Is3D = trade.Is3D,
                                IsBrandSale = trade.IsBrandSale,
                                IsForceWlb = trade.IsForceWlb,
                                IsLgtype = trade.IsLgtype,
                                LgAging = trade.LgAging,
                                LgAgingType = trade.LgAgingType,
                                Modified = trade.Modified,
                                Num = trade.Num,
                                NumIid = trade.NumIid,
                                NutFeature = trade.NutFeature,
                                PayTime = trade.PayTime,
                                Payment = trade.Payment,
                                PicPath = trade.PicPath,
                                PointFee = trade.PointFee,
                                PostFee = trade.PostFee,
                                Price = trade.Price,
                                Promotion = trade.Promotion,
                                RealPointFee = trade.RealPointFee,
                                ReceivedPayment = trade.ReceivedPayment,
                                ReceiverAddress = trade.ReceiverAddress,
                                ReceiverCity = trade.ReceiverCity,
                                ReceiverDistrict = trade.ReceiverDistrict,
                                ReceiverMobile = trade.ReceiverMobile,
                                ReceiverName = trade.ReceiverName,
                                ReceiverPhone = trade.ReceiverPhone,
                                ReceiverState = trade.ReceiverState,
                                ReceiverZip = trade.ReceiverZip,
                                SellerAlipayNo = trade.SellerAlipayNo,
                                SellerCodFee = trade.SellerCodFee,
                                SellerEmail = trade.SellerEmail,
                                SellerFlag = trade.SellerFlag,
                                SellerMemo = trade.SellerMemo,
                                SellerMobile = trade.SellerMobile,
                                SellerName = trade.SellerName,
                                SellerNick = trade.SellerNick,
                                SellerPhone = trade.SellerPhone,
                                SellerRate = trade.SellerRate,
                                ShippingType = trade.ShippingType,
                                Snapshot = trade.Snapshot,
                                SnapshotUrl = trade.SnapshotUrl,
                                Status = trade.Status,
                                Tid = trade.Tid,
                                TimeoutActionTime = trade.TimeoutActionTime,
                                Title = trade.Title,
                                TotalFee = trade.TotalFee,
                                TradeFrom = trade.TradeFrom,
                                TradeMemo = trade.TradeMemo,
                                Type = trade.Type,
                                YfxFee = trade.YfxFee,
                                YfxId = trade.YfxId,
                                NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault(),
                                HandlerStatus = 1,
                                CreatedDateTime = System.DateTime.Now,
                                ModifiedDateTime = System.DateTime.Now
                            });
                        }
                        else
                        {
                            //修改时间比较，修改过则更新
                            if (curTrade.Modified != trade.Modified)
                            {
                                // An existing trade is rewritten only when the API's Modified
                                // differs from the stored one; an unchanged trade keeps its
                                // HandlerStatus and ModifiedDateTime, so those reflect real
                                // changes, not visits.
                                curTrade.AdjustFee = trade.AdjustFee;
                                curTrade.AlipayId = trade.AlipayId;
                                curTrade.AlipayNo = trade.AlipayNo;
                                curTrade.AlipayUrl = trade.AlipayUrl;
                                curTrade.AlipayWarnMsg = trade.AlipayWarnMsg;
                                curTrade.AreaId = trade.AreaId;
                                curTrade.AvailableConfirmFee = trade.AvailableConfirmFee;
                                curTrade.BuyerAlipayNo = trade.BuyerAlipayNo;
                                curTrade.BuyerArea = trade.BuyerArea;
                                curTrade.BuyerCodFee = trade.BuyerCodFee;
                                curTrade.BuyerEmail = trade.BuyerEmail;
                                curTrade.BuyerFlag = trade.BuyerFlag;
                                curTrade.BuyerMemo = trade.BuyerMemo;
                                curTrade.BuyerMessage = trade.BuyerMessage;
                                curTrade.BuyerNick = trade.BuyerNick;
                                curTrade.BuyerObtainPointFee = trade.BuyerObtainPointFee;
                                curTrade.BuyerRate = trade.BuyerRate;
                                curTrade.CanRate = trade.CanRate;
                                curTrade.CodFee = trade.CodFee;
                                curTrade.CodStatus = trade.CodStatus;
                                curTrade.CommissionFee = trade.CommissionFee;
                                curTrade.ConsignTime = trade.ConsignTime;
                                curTrade.Created = trade.Created;
                                curTrade.CreditCardFee = trade.CreditCardFee;
                                curTrade.DiscountFee = trade.DiscountFee;
                                curTrade.EndTime = trade.EndTime;
                                curTrade.ExpressAgencyFee = trade.ExpressAgencyFee;
                                curTrade.HasBuyerMessage = trade.HasBuyerMessage;
                                curTrade.HasPostFee = trade.HasPostFee;
                                curTrade.HasYfx = trade.HasYfx;
                                curTrade.Iid = trade.Iid;
                                curTrade.InvoiceName = trade.InvoiceName;
                                curTrade.Is3D = trade.Is3D;
                                curTrade.IsBrandSale = trade.IsBrandSale;
                                curTrade.IsForceWlb = trade.IsForceWlb;
                                curTrade.IsLgtype = trade.IsLgtype;
                                curTrade.LgAging = trade.LgAging;
                                curTrade.LgAgingType = trade.LgAgingType;
                                curTrade.Modified = trade.Modified;
                                curTrade.Num = trade.Num;
                                curTrade.NumIid = trade.NumIid;
                                curTrade.NutFeature = trade.NutFeature;
                                curTrade.PayTime = trade.PayTime;
                                curTrade.Payment = trade.Payment;
                                curTrade.PicPath = trade.PicPath;
                                curTrade.PointFee = trade.PointFee;
                                curTrade.PostFee = trade.PostFee;
                                curTrade.Price = trade.Price;
                                curTrade.Promotion = trade.Promotion;
                                curTrade.RealPointFee = trade.RealPointFee;
                                curTrade.ReceivedPayment = trade.ReceivedPayment;
                                curTrade.ReceiverAddress = trade.ReceiverAddress;
                                curTrade.ReceiverCity = trade.ReceiverCity;
                                curTrade.ReceiverDistrict = trade.ReceiverDistrict;
                                curTrade.ReceiverMobile = trade.ReceiverMobile;
                                curTrade.ReceiverName = trade.ReceiverName;
                                curTrade.ReceiverPhone = trade.ReceiverPhone;
                                curTrade.ReceiverState = trade.ReceiverState;
                                curTrade.ReceiverZip = trade.ReceiverZip;
                                curTrade.SellerAlipayNo = trade.SellerAlipayNo;
                                curTrade.SellerCodFee = trade.SellerCodFee;
                                curTrade.SellerEmail = trade.SellerEmail;
                                curTrade.SellerFlag = trade.SellerFlag;
                                curTrade.SellerMemo = trade.SellerMemo;
                                curTrade.SellerMobile = trade.SellerMobile;
                                curTrade.SellerName = trade.SellerName;
                                curTrade.SellerNick = trade.SellerNick;
                                curTrade.SellerPhone = trade.SellerPhone;
                                curTrade.SellerRate = trade.SellerRate;
                                curTrade.ShippingType = trade.ShippingType;
                                curTrade.Snapshot = trade.Snapshot;
                                curTrade.SnapshotUrl = trade.SnapshotUrl;
                                curTrade.Status = trade.Status;
                                curTrade.Tid = trade.Tid;
                                curTrade.TimeoutActionTime = trade.TimeoutActionTime;
                                curTrade.Title = trade.Title;
                                curTrade.TotalFee = trade.TotalFee;
                                curTrade.TradeFrom = trade.TradeFrom;
                                curTrade.TradeMemo = trade.TradeMemo;
                                curTrade.Type = trade.Type;
                                curTrade.YfxFee = trade.YfxFee;
                                curTrade.YfxId = trade.YfxId;
                                // The shop link is looked up by fid again, so it follows the shop
                                // this page was fetched for.
                                curTrade.NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault();
                                curTrade.HandlerStatus = 2;
                                curTrade.CreatedDateTime = curTrade.CreatedDateTime;
                                curTrade.ModifiedDateTime = System.DateTime.Now;
                            }
                        }
                        // Saved before the children because each child upsert opens its own
                        // context and finds the trade by Tid in the database; a trade still
                        // pending in this context would not be found there, and the child would
                        // get a null Trade.
                        orderDbContext.SaveChanges();

                        // A child failure only sets the result flag; the remaining children and
                        // trades are still processed.
                        foreach (Order order in trade.Orders)
                        {
                            isSubError = InsertOrUpdateTNOrderFromOrder100TaskAsync(tid, order);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                        // Promotions are upserted by PromotionId in their own contexts, with the
                        // same tid as the link to this trade.
                        foreach (Kingdee.Order100.SDK.Model.PromotionDetail promotion in trade.PromotionDetails)
                        {
                            isSubError = InsertOrUpdateTNPromotionDetailFromOrder100TaskAsync(tid, promotion);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                        // Service orders are upserted by ServiceId; an existing one is rewritten
                        // only when its Price changes.
                        foreach (ServiceOrder serviceOrder in trade.ServiceOrders)
                        {
                            isSubError = InsertOrUpdateTNServiceOrderFromOrder100TaskAsync(tid, serviceOrder);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期按分页获取网店增量订单信息并写入自定义数据库。
        /// </summary>
        /// <returns></returns>
        public bool InsertOrUpdateTNIncrementTradeFromOrder100ForPageTaskAsync(ref bool isExistNoCloseOrder, int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
            , string tradeStatus = "")
        {
            // Same field assignments as the non-incremental page method; GetNetIncrementOrders
            // reads them and turns the window into modified-time bounds.
            if (pageSize > 0)
            {
                mPageSize = pageSize;
            }
            if (pageNo > 0)
            {
                mPageNo = pageNo;
            }
            if (startCreated != default(DateTime))
            {
                mStartCreated = startCreated;
            }
            if (endCreated != default(DateTime))
            {
                mEndCreated = endCreated;
            }
            if (!string.IsNullOrEmpty(tradeStatus))
            {
                mTradeStatus = tradeStatus;
            }


            bool isError = false;
            bool isSubError = false;
            try
            {
                //订单交易处理
                TradesSoldIncrementGetResponse tradeResult = GetNetIncrementOrders(netShopFID, mTradeStatus);
                // A null response, an API error and a null list fail; an empty page is success.
                if (tradeResult == null)
                {
                    return true;
                }
                if (tradeResult.IsError)
                {
                    return true;
                }
                if (tradeResult.Trades == null)
                {
                    return true;
                }
                if (tradeResult.Trades.Count <= 0)
                {
                    return false;
                }

                // As in the non-incremental page method, this context holds only the page's
                // trades; children go through their own contexts.
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Same per-trade steps as the non-incremental page method: status check,
                    // upsert by Tid, save, then children. Both paths write the same Trade rows, so
                    // a trade fetched by both is stored once.
                    foreach (Trade trade in tradeResult.Trades)
                    {
                        // Only the three closed statuses, in any letter case, leave
                        // isExistNoCloseOrder untouched.
                        if ("TRADE_FINISHED" == trade.Status.ToUpper()
                            || "TRADE_AUTOMATIC_CLOSED" == trade.Status.ToUpper()
                            || "TRADE_MANUAL_CLOSED" == trade.Status.ToUpper())
                        {
                            //订单关闭
                        }
                        else
                        {
                            isExistNoCloseOrder = true;
                        }

                        string tid = trade.Tid;
                        // Matched on Tid alone, as in the non-incremental method.
                        Model.Trade curTrade = orderDbContext.Trades.Where(item => item.Tid == tid).FirstOrDefault();
                        if (curTrade == null)
                        {
                            orderDbContext.Trades.Add(new Model.Trade
                            {
                                AdjustFee = trade.AdjustFee,
                                AlipayId = trade.AlipayId,
                                AlipayNo = trade.AlipayNo,
                                AlipayUrl = trade.AlipayUrl,
                                AlipayWarnMsg = trade.AlipayWarnMsg,
                                AreaId = trade.AreaId,
                                AvailableConfirmFee = trade.AvailableConfirmFee,
                                BuyerAlipayNo = trade.BuyerAlipayNo,
                                BuyerArea = trade.BuyerArea,
                                BuyerCodFee = trade.BuyerCodFee,
                                BuyerEmail = trade.BuyerEmail,
                                BuyerFlag = trade.BuyerFlag,
                                BuyerMemo = trade.BuyerMemo,
                                BuyerMessage = trade.BuyerMessage,
                                BuyerNick = trade.BuyerNick,
                                BuyerObtainPointFee = trade.BuyerObtainPointFee,
                                BuyerRate = trade.BuyerRate,
                                CanRate = trade.CanRate,
                                CodFee = trade.CodFee,
                                CodStatus = trade.CodStatus,
                                CommissionFee = trade.CommissionFee,
                                ConsignTime = trade.ConsignTime,
                                Created = trade.Created,
                                CreditCardFee = trade.CreditCardFee,
                                DiscountFee = trade.DiscountFee,
                                EndTime = trade.EndTime,
                                ExpressAgencyFee = trade.ExpressAgencyFee,
                                HasBuyerMessage = trade.HasBuyerMessage,
                                HasPostFee = trade.HasPostFee,
                                HasYfx = trade.HasYfx,
                                Iid = trade.Iid,
                                InvoiceName = trade.InvoiceName,
                                Is3D = trade.Is3D,
                                IsBrandSale = trade.IsBrandSale,
                                IsForceWlb = trade.IsForceWlb,
                                IsLgtype = trade.IsLgtype,
                                LgAging = trade.LgAging,
                                LgAgingType = trade.LgAgingType,
                                Modified = trade.Modified,
                                Num = trade.Num,
                                NumIid = trade.NumIid,
                                NutFeature = trade.NutFeature,
                                PayTime = trade.PayTime,
                                Payment = trade.Payment,
                                PicPath = trade.PicPath,
                                PointFee = trade.PointFee,
                                PostFee = trade.PostFee,
                                Price = trade.Price,
                                Promotion = trade.Promotion,
                                RealPointFee = trade.RealPointFee,
                                ReceivedPayment = trade.ReceivedPayment,
                                ReceiverAddress = trade.ReceiverAddress,
                                ReceiverCity = trade.ReceiverCity,
                                ReceiverDistrict = trade.ReceiverDistrict,
                                ReceiverMobile = trade.ReceiverMobile,
                                ReceiverName = trade.ReceiverName,
                                ReceiverPhone = trade.ReceiverPhone,
                                ReceiverState = trade.ReceiverState,
                                ReceiverZip = trade.ReceiverZip,
                                SellerAlipayNo = trade.SellerAlipayNo,
                                SellerCodFee = trade.SellerCodFee,
                                SellerEmail = trade.SellerEmail,
                                SellerFlag = trade.SellerFlag,
                                SellerMemo = trade.SellerMemo,
                                SellerMobile = trade.SellerMobile,
                                SellerName = trade.SellerName,
                                SellerNick = trade.SellerNick,
                                SellerPhone = trade.SellerPhone,
                                SellerRate = trade.SellerRate,
                                ShippingType = trade.ShippingType,
                                Snapshot = trade.Snapshot,
                                SnapshotUrl = trade.SnapshotUrl,
                                Status = trade.Status,
                                Tid = trade.Tid,
                                TimeoutActionTime = trade.TimeoutActionTime,
                                Title = trade.Title,
                                TotalFee = trade.TotalFee,
                                TradeFrom = trade.TradeFrom,
                                TradeMemo = trade.TradeMemo,
                                Type = trade.Type,
                                YfxFee = trade.YfxFee,
                                YfxId = trade.YfxId,
                                NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault(),
                                HandlerStatus = 1,
                                CreatedDateTime = System.DateTime.Now,
                                ModifiedDateTime = System.DateTime.Now
                            });
                        }
                        else
                        {
                            //修改时间比较，修改过则更新
                            if (curTrade.Modified != trade.Modified)
                            {
                                // Rewritten only when Modified changed; HandlerStatus then becomes
                                // 2 and the insert time is kept.
                                curTrade.AdjustFee = trade.AdjustFee;
                                curTrade.AlipayId = trade.AlipayId;
                                curTrade.AlipayNo = trade.AlipayNo;
                                curTrade.AlipayUrl = trade.AlipayUrl;
                                curTrade.AlipayWarnMsg = trade.AlipayWarnMsg;
                                curTrade.AreaId = trade.AreaId;
                                curTrade.AvailableConfirmFee = trade.AvailableConfirmFee;
                                curTrade.BuyerAlipayNo = trade.BuyerAlipayNo;
                                curTrade.BuyerArea = trade.BuyerArea;
                                curTrade.BuyerCodFee = trade.BuyerCodFee;
                                curTrade.BuyerEmail = trade.BuyerEmail;
                                curTrade.BuyerFlag = trade.BuyerFlag;
                                curTrade.BuyerMemo = trade.BuyerMemo;
                                curTrade.BuyerMessage = trade.BuyerMessage;
                                curTrade.BuyerNick = trade.BuyerNick;
                                curTrade.BuyerObtainPointFee = trade.BuyerObtainPointFee;
                                curTrade.BuyerRate = trade.BuyerRate;
                                curTrade.CanRate = trade.CanRate;
                                curTrade.CodFee = trade.CodFee;
                                curTrade.CodStatus = trade.CodStatus;
                                curTrade.CommissionFee = trade.CommissionFee;
                                curTrade.ConsignTime = trade.ConsignTime;
                                curTrade.Created = trade.Created;
                                curTrade.CreditCardFee = trade.CreditCardFee;
                                curTrade.DiscountFee = trade.DiscountFee;
                                curTrade.EndTime = trade.EndTime;
                                curTrade.ExpressAgencyFee = trade.ExpressAgencyFee;
                                curTrade.HasBuyerMessage = trade.HasBuyerMessage;
                                curTrade.HasPostFee = trade.HasPostFee;
                                curTrade.HasYfx = trade.HasYfx;
                                curTrade.Iid = trade.Iid;
                                curTrade.InvoiceName = trade.InvoiceName;
                                curTrade.Is3D = trade.Is3D;
                                curTrade.IsBrandSale = trade.IsBrandSale;
                                curTrade.IsForceWlb = trade.IsForceWlb;
                                curTrade.IsLgtype = trade.IsLgtype;
                                curTrade.LgAging = trade.LgAging;
                                curTrade.LgAgingType = trade.LgAgingType;
                                curTrade.Modified = trade.Modified;
                                curTrade.Num = trade.Num;
                                curTrade.NumIid = trade.NumIid;
                                curTrade.NutFeature = trade.NutFeature;
                                curTrade.PayTime = trade.PayTime;
                                curTrade.Payment = trade.Payment;
                                curTrade.PicPath = trade.PicPath;
                                curTrade.PointFee = trade.PointFee;
                                curTrade.PostFee = trade.PostFee;
                                curTrade.Price = trade.Price;
                                curTrade.Promotion = trade.Promotion;
                                curTrade.RealPointFee = trade.RealPointFee;
                                curTrade.ReceivedPayment = trade.ReceivedPayment;
                                curTrade.ReceiverAddress = trade.ReceiverAddress;
                                curTrade.ReceiverCity = trade.ReceiverCity;
                                curTrade.ReceiverDistrict = trade.ReceiverDistrict;
                                curTrade.ReceiverMobile = trade.ReceiverMobile;
                                curTrade.ReceiverName = trade.ReceiverName;
                                curTrade.ReceiverPhone = trade.ReceiverPhone;
                                curTrade.ReceiverState = trade.ReceiverState;
                                curTrade.ReceiverZip = trade.ReceiverZip;
                                curTrade.SellerAlipayNo = trade.SellerAlipayNo;
                                curTrade.SellerCodFee = trade.SellerCodFee;
                                curTrade.SellerEmail = trade.SellerEmail;
                                curTrade.SellerFlag = trade.SellerFlag;
                                curTrade.SellerMemo = trade.SellerMemo;
                                curTrade.SellerMobile = trade.SellerMobile;
                                curTrade.SellerName = trade.SellerName;
                                curTrade.SellerNick = trade.SellerNick;
                                curTrade.SellerPhone = trade.SellerPhone;
                                curTrade.SellerRate = trade.SellerRate;
                                curTrade.ShippingType = trade.ShippingType;
                                curTrade.Snapshot = trade.Snapshot;
                                curTrade.SnapshotUrl = trade.SnapshotUrl;
                                curTrade.Status = trade.Status;
                                curTrade.Tid = trade.Tid;
                                curTrade.TimeoutActionTime = trade.TimeoutActionTime;
                                curTrade.Title = trade.Title;
                                curTrade.TotalFee = trade.TotalFee;
                                curTrade.TradeFrom = trade.TradeFrom;
                                curTrade.TradeMemo = trade.TradeMemo;
                                curTrade.Type = trade.Type;
                                curTrade.YfxFee = trade.YfxFee;
                                curTrade.YfxId = trade.YfxId;
                                // The shop link is re-resolved by fid, following the shop this
                                // page was fetched for.
                                curTrade.NetShop = orderDbContext.NetShops.Where(item => item.fid == netShopFID).FirstOrDefault();
                                curTrade.HandlerStatus = 2;
                                curTrade.CreatedDateTime = curTrade.CreatedDateTime;
                                curTrade.ModifiedDateTime = System.DateTime.Now;
                            }
                        }
                        // Saved before the children so their own contexts can find this trade by
                        // Tid.
                        orderDbContext.SaveChanges();

                        // Sub-orders are upserted one by one by Oid, each failure only setting the
                        // flag.
                        foreach (Kingdee.Order100.SDK.Model.Order order in trade.Orders)
                        {
                            isSubError = InsertOrUpdateTNOrderFromOrder100TaskAsync(tid, order);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                        foreach (Kingdee.Order100.SDK.Model.PromotionDetail promotion in trade.PromotionDetails)
                        {
                            isSubError = InsertOrUpdateTNPromotionDetailFromOrder100TaskAsync(tid, promotion);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                        foreach (ServiceOrder serviceOrder in trade.ServiceOrders)
                        {
                            isSubError = InsertOrUpdateTNServiceOrderFromOrder100TaskAsync(tid, serviceOrder);
                            if (isSubError)
                            {
                                isError = isSubError;
                            }
                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 获取指定天数内网店商品信息并写入自定义数据库。
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <param name="tradeStatus"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNAllItemFromOrder100TaskAsync(int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime)
                           , string tradeStatus = "")
        {
            // Loops over every stored shop with the same page and window arguments; item syncing
            // keeps no per-day log, so each call refetches the whole window.
            bool isError = false;
            bool isSubError = false;
            try
            {
                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    foreach (Model.NetShop netShop in orderDbContext.NetShops)
                    {
                        // The per-shop result only sets the flag; one failing shop does not stop
                        // the others.
                        isSubError = InsertOrUpdateTNItemFromOrder100TaskAsync(netShop.fid, pageSize, pageNo, startCreated, endCreated);
                        if (isSubError)
                        {
                            isError = isSubError;
                        }
                        else
                        {
                            //执行完毕
                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期获取网店商品信息并写入自定义数据库。
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNItemFromOrder100TaskAsync(int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime))
        {
            // Same probe-then-pages flow as the trade methods, using GetItemsOnsale with the
            // window applied to modification time.
            bool isError = false;
            bool isSubError = false;
            try
            {
                // The probe uses page 1 of size 1, so only one item is returned while TotalResults
                // holds the full count.
                mPageSize = 1;
                mPageNo = 1;
                if (startCreated != default(DateTime))
                {
                    mStartCreated = startCreated;
                }
                if (endCreated != default(DateTime))
                {
                    mEndCreated = endCreated;
                }
                //订单交易处理
                ItemsOnsaleGetResponse itemResult = GetItemsOnsale(netShopFID);
                if (itemResult == null)
                {
                    return true;
                }
                if (itemResult.IsError)
                {
                    return true;
                }
                if (itemResult.Items == null)
                {
                    return true;
                }
                // Unlike the trade probe, emptiness is judged on the returned list, not on
                // TotalResults; an empty list is success.
                if (itemResult.Items.Count <= 0)
                {
                    return false;
                }
                var totalResults = itemResult.TotalResults;
                // Same clamp as for trades: a size of 0, a negative size or one above 100 becomes
                // 100.
                if (pageSize <= 0 || pageSize > 100)
                {
                    pageSize = 100;
                }
                if (pageNo > 0)
                {
                    // A page starting at or after TotalResults fails: with 150 items and size 100,
                    // page 2 starts at 100 and runs, while page 3 starts at 200 and returns true.
                    if (((pageNo - 1) * pageSize) >= totalResults)
                    {
                        return true;
                    }
                    isError = InsertOrUpdateTNItemFromOrder100ForPageTaskAsync(netShopFID, pageSize, pageNo, startCreated, endCreated);
                }
                else
                {
                    int totalPageNo = 0;
                    // All pages when pageNo is 0: for 150 items and size 100, pages 1 and 2 run
                    // and coverage reaches 200.
                    while (totalPageNo < totalResults)
                    {
                        pageNo++;
                        isSubError = InsertOrUpdateTNItemFromOrder100ForPageTaskAsync(netShopFID, pageSize, pageNo, startCreated, endCreated);
                        totalPageNo = pageNo * pageSize;
                        if (isSubError)
                        {
                            isError = isSubError;
                        }
                        else
                        {

                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 按指定日期按分页获取网店商品信息并写入自定义数据库。
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="startCreated"></param>
        /// <param name="endCreated"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNItemFromOrder100ForPageTaskAsync(int netShopFID, int pageSize = 0, int pageNo = 0, DateTime startCreated = default(DateTime), DateTime endCreated = default(DateTime))
        {
            // Positive or non-default arguments replace the shared fields that GetItemsOnsale
            // reads, so they must be set before the fetch below.
            if (pageSize > 0)
            {
                mPageSize = pageSize;
            }
            if (pageNo > 0)
            {
                mPageNo = pageNo;
            }
            if (startCreated != default(DateTime))
            {
                mStartCreated = startCreated;
            }
            if (endCreated != default(DateTime))
            {
                mEndCreated = endCreated;
            }


            bool isError = false;
            bool isSubError = false;
            try
            {
                //订单交易处理
                ItemsOnsaleGetResponse itemResult = GetItemsOnsale(netShopFID);
                if (itemResult == null)
                {
                    return true;
                }
                if (itemResult.IsError)
                {
                    return true;
                }
                // No empty check follows: an empty list skips the loop and returns false.
                if (itemResult.Items == null)
                {
                    return true;
                }

                // Only NumIid is used from each list entry; the full record comes from a separate
                // GetItemDetail request per item, so a page of 100 items costs 100 further
                // requests.
                foreach (Item item in itemResult.Items)
                {
                    // A failed item sets the result, but the remaining items still run.
                    isSubError = InsertOrUpdateTNItemDetailFromOrder100ForPageTaskAsync(netShopFID, item.NumIid);
                    if (isSubError)
                    {
                        isError = true;
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 插入或更新网店商品明细。
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="numIID"></param>
        /// <returns></returns>
        public bool InsertOrUpdateTNItemDetailFromOrder100ForPageTaskAsync(int netShopFID, long numIID)
        {
            // Fetches one item's detail, upserts its lookup parts, then the item, then its images,
            // SKUs and videos, each write in its own context.
            bool isError = false;
            bool isSubError = false;
            try
            {
                // A null, error or item-less response fails without touching the database.
                ItemGetResponse result = GetItemDetail(netShopFID, numIID);
                if (result == null)
                {
                    return true;
                }
                if (result.IsError)
                {
                    return true;
                }
                if (result.Item == null)
                {
                    return true;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // The six parts are read into locals before the null replacements below, so
                    // the part upserts receive the API's nulls and skip them, while the item
                    // lookups work on empty instances.
                    Item item = result.Item;
                    Kingdee.Order100.SDK.Model.DeliveryTime curDeliveryTime = item.DeliveryTime;
                    Kingdee.Order100.SDK.Model.DescModuleInfo curDescModuleInfo = item.DescModuleInfo;
                    Kingdee.Order100.SDK.Model.FoodSecurity curFoodSecurity = item.FoodSecurity;
                    Kingdee.Order100.SDK.Model.LocalityLife curLocalityLife = item.LocalityLife;
                    Kingdee.Order100.SDK.Model.Location curLocation = item.Location;
                    Kingdee.Order100.SDK.Model.PaimaiInfo curPaimaiInfo = item.PaimaiInfo;

                    // Each part is upserted and saved in its own context first, so the item
                    // written below can find those rows by querying; a part's failure sets the
                    // flag, but the item is still written.
                    isSubError = InsertOrUpdateTNDeliveryTimeFromOrder100TaskAsync(curDeliveryTime);
                    if (isSubError)
                    {
                        isError = true;
                    }
                    isSubError = InsertOrUpdateTNDescModuleInfoFromOrder100TaskAsync(curDescModuleInfo);
                    if (isSubError)
                    {
                        isError = true;
                    }
                    isSubError = InsertOrUpdateTNFoodSecurityFromOrder100TaskAsync(curFoodSecurity);
                    if (isSubError)
                    {
                        isError = true;
                    }
                    isSubError = InsertOrUpdateTNLocalityLifeFromOrder100TaskAsync(curLocalityLife);
                    if (isSubError)
                    {
                        isError = true;
                    }
                    isSubError = InsertOrUpdateTNLocationFromOrder100TaskAsync(curLocation);
                    if (isSubError)
                    {
                        isError = true;
                    }
                    isSubError = InsertOrUpdateTNPaimaiInfoFromOrder100TaskAsync(curPaimaiInfo);
                    if (isSubError)
                    {
                        isError = true;
                    }

                    // Null parts become empty instances only so the lookup lambdas below can read
                    // their properties; the item is then linked to whichever stored row, if any,
                    // holds the empty instance's default value in the linking field.
                    if (curDeliveryTime == null)
                    {
                        curDeliveryTime = new Kingdee.Order100.SDK.Model.DeliveryTime();
                    }
                    if (curDescModuleInfo == null)
                    {
                        curDescModuleInfo = new Kingdee.Order100.SDK.Model.DescModuleInfo();
                    }
                    if (curFoodSecurity == null)
                    {
                        curFoodSecurity = new Kingdee.Order100.SDK.Model.FoodSecurity();
                    }
                    if (curLocalityLife == null)
                    {
                        curLocalityLife = new Kingdee.Order100.SDK.Model.LocalityLife();
                    }
                    if (curLocation == null)
                    {
                        curLocation = new Kingdee.Order100.SDK.Model.Location();
                    }
                    if (curPaimaiInfo == null)
                    {
                        curPaimaiInfo = new Kingdee.Order100.SDK.Model.PaimaiInfo();
                    }
                    // Items match on NumIid and shop fid together, unlike trades, which match on
                    // Tid alone.
                    Model.Item curItem = orderDbContext.Items.Where(entity => entity.NumIid == numIID && entity.NetShop.fid == netShopFID).FirstOrDefault();
                    if (curItem == null)
                    {
                        // A new item copies the mapped fields, links each part through a lookup
                        // and the shop by fid, and starts with HandlerStatus 1.
                        orderDbContext.Items.Add(new Model.Item
                        {
                            AfterSaleId = item.AfterSaleId,
                            ApproveStatus = item.ApproveStatus,
                            AuctionPoint = item.AuctionPoint,
                            AutoFill = item.AutoFill,
                            ChangeProp = item.ChangeProp,
                            Cid = item.Cid,
                            CodPostageId = item.CodPostageId,
                            Created = item.Created,
                            DelistTime = item.DelistTime,
                            Desc = item.Desc,
                            DescModules = item.DescModules,
                            DetailUrl = item.DetailUrl,
                            EmsFee = item.EmsFee,
                            ExpressFee = item.ExpressFee,
                            Features = item.Features,
                            FreightPayer = item.FreightPayer,
                            GlobalStockType = item.GlobalStockType,
                            HasDiscount = item.HasDiscount,
                            HasInvoice = item.HasInvoice,
                            HasShowcase = item.HasShowcase,
                            HasWarranty = item.HasWarranty,
                            Increment = item.Increment,
                            InnerShopAuctionTemplateId = item.InnerShopAuctionTemplateId,
                            InputPids = item.InputPids,
                            InputStr = item.InputStr,
                            Is3D = item.Is3D,
                            IsEx = item.IsEx,
                            IsFenxiao = item.IsFenxiao,
                            IsLightningConsignment = item.IsLightningConsignment,
                            IsPrepay = item.IsPrepay,
                            IsTaobao = item.IsTaobao,
                            IsTiming = item.IsTiming,
                            IsVirtual = item.IsVirtual,
                            IsXinpin = item.IsXinpin,
                            ItemSize = item.ItemSize,
                            ItemWeight = item.ItemWeight,
                            ListTime = item.ListTime,
                            Modified = item.Modified,
                            Nick = item.Nick,
                            Num = item.Num,
                            NumIid = item.NumIid,
                            OneStation = item.OneStation,
                            OuterId = item.OuterId,
                            OuterShopAuctionTemplateId = item.OuterShopAuctionTemplateId,
                            PicUrl = item.PicUrl,
                            PostFee = item.PostFee,
                            PostageId = item.PostageId,
                            Price = item.Price,
                            ProductId = item.ProductId,
                            PromotedService = item.PromotedService,
                            PropertyAlias = item.PropertyAlias,
                            Props = item.Props,
                            PropsName = item.PropsName,
                            Score = item.Score,
                            SecondKill = item.SecondKill,
                            SellPoint = item.SellPoint,
                            SellPromise = item.SellPromise,
                            SellerCids = item.SellerCids,
                            StuffStatus = item.StuffStatus,
                            SubStock = item.SubStock,
                            TemplateId = item.TemplateId,
                            Title = item.Title,
                            Type = item.Type,
                            ValidThru = item.ValidThru,
                            Violation = item.Violation,
                            WapDesc = item.WapDesc,
                            WapDetailUrl = item.WapDetailUrl,
                            WithHoldQuantity = item.WithHoldQuantity,
                            WwStatus = item.WwStatus,
                            DeliveryTime = orderDbContext.DeliveryTimes.Where(entity => entity.DeliveryTime_ == curDeliveryTime.DeliveryTime_).FirstOrDefault(),
                            DescModuleInfo = orderDbContext.DescModuleInfos.Where(entity => entity.AnchorModuleIds == curDescModuleInfo.AnchorModuleIds).FirstOrDefault(),
                            FoodSecurity = orderDbContext.FoodSecuritys.Where(entity => entity.PrdLicenseNo == curFoodSecurity.PrdLicenseNo).FirstOrDefault(),
                            LocalityLife = orderDbContext.LocalityLifes.Where(entity => entity.ChooseLogis == curLocalityLife.ChooseLogis).FirstOrDefault(),
                            Location = orderDbContext.Locations.Where(entity => curLocation.Address == entity.Address
                                                       && curLocation.City == entity.City
                                                       && curLocation.Country == entity.Country
                                                       && curLocation.District == entity.District
                                                       && curLocation.State == entity.State
                                                       && curLocation.Zip == entity.Zip).FirstOrDefault(),
                            PaimaiInfo = orderDbContext.PaimaiInfos.Where(entity => entity.Deposit == curPaimaiInfo.Deposit).FirstOrDefault(),
                            NetShop = orderDbContext.NetShops.Where(entity => entity.fid == netShopFID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //修改时间比较，修改过则更新
                        if (curItem.Modified != item.Modified)
                        {
                            // An existing item is rewritten only when Modified differs, and only
                            // then are its part links refreshed.
                            curItem.AfterSaleId = item.AfterSaleId;
                            curItem.ApproveStatus = item.ApproveStatus;
                            curItem.AuctionPoint = item.AuctionPoint;
                            curItem.AutoFill = item.AutoFill;
                            curItem.ChangeProp = item.ChangeProp;
                            curItem.Cid = item.Cid;
                            curItem.CodPostageId = item.CodPostageId;
                            curItem.Created = item.Created;
                            curItem.DelistTime = item.DelistTime;
                            curItem.Desc = item.Desc;
                            curItem.DescModules = item.DescModules;
                            curItem.DetailUrl = item.DetailUrl;
                            curItem.EmsFee = item.EmsFee;
                            curItem.ExpressFee = item.ExpressFee;
                            curItem.Features = item.Features;
                            curItem.FreightPayer = item.FreightPayer;
                            curItem.GlobalStockType = item.GlobalStockType;
                            curItem.HasDiscount = item.HasDiscount;
                            curItem.HasInvoice = item.HasInvoice;
                            curItem.HasShowcase = item.HasShowcase;
                            curItem.HasWarranty = item.HasWarranty;
                            curItem.Increment = item.Increment;
                            curItem.InnerShopAuctionTemplateId = item.InnerShopAuctionTemplateId;
                            curItem.InputPids = item.InputPids;
                            curItem.InputStr = item.InputStr;
                            curItem.Is3D = item.Is3D;
                            curItem.IsEx = item.IsEx;
                            curItem.IsFenxiao = item.IsFenxiao;
                            curItem.IsLightningConsignment = item.IsLightningConsignment;
                            curItem.IsPrepay = item.IsPrepay;
                            curItem.IsTaobao = item.IsTaobao;
                            curItem.IsTiming = item.IsTiming;
                            curItem.IsVirtual = item.IsVirtual;
                            curItem.IsXinpin = item.IsXinpin;
                            curItem.ItemSize = item.ItemSize;
                            curItem.ItemWeight = item.ItemWeight;
                            curItem.ListTime = item.ListTime;
                            curItem.Modified = item.Modified;
                            curItem.Nick = item.Nick;
                            curItem.Num = item.Num;
                            curItem.NumIid = item.NumIid;
                            curItem.OneStation = item.OneStation;
                            curItem.OuterId = item.OuterId;
                            curItem.OuterShopAuctionTemplateId = item.OuterShopAuctionTemplateId;
                            curItem.PicUrl = item.PicUrl;
                            curItem.PostFee = item.PostFee;
                            curItem.PostageId = item.PostageId;
                            curItem.Price = item.Price;
                            curItem.ProductId = item.ProductId;
                            curItem.PromotedService = item.PromotedService;
                            curItem.PropertyAlias = item.PropertyAlias;
                            curItem.Props = item.Props;
                            curItem.PropsName = item.PropsName;
                            curItem.Score = item.Score;
                            curItem.SecondKill = item.SecondKill;
                            curItem.SellPoint = item.SellPoint;
                            curItem.SellPromise = item.SellPromise;
                            curItem.SellerCids = item.SellerCids;
                            curItem.StuffStatus = item.StuffStatus;
                            curItem.SubStock = item.SubStock;
                            curItem.TemplateId = item.TemplateId;
                            curItem.Title = item.Title;
                            curItem.Type = item.Type;
                            curItem.ValidThru = item.ValidThru;
                            curItem.Violation = item.Violation;
                            curItem.WapDesc = item.WapDesc;
                            curItem.WapDetailUrl = item.WapDetailUrl;
                            curItem.WithHoldQuantity = item.WithHoldQuantity;
                            curItem.WwStatus = item.WwStatus;
                            // Part links use fields that differ from the upsert keys above:
                            // DeliveryTime by DeliveryTime_, DescModuleInfo by AnchorModuleIds,
                            // FoodSecurity by PrdLicenseNo, LocalityLife by ChooseLogis and
                            // PaimaiInfo by Deposit, with only Location matching its full
                            // six-field key. When several stored rows share the linking value,
                            // FirstOrDefault takes one of them.
                            curItem.DeliveryTime = orderDbContext.DeliveryTimes.Where(entity => entity.DeliveryTime_ == curDeliveryTime.DeliveryTime_).FirstOrDefault();
                            curItem.DescModuleInfo = orderDbContext.DescModuleInfos.Where(entity => entity.AnchorModuleIds == curDescModuleInfo.AnchorModuleIds).FirstOrDefault();
                            curItem.FoodSecurity = orderDbContext.FoodSecuritys.Where(entity => entity.PrdLicenseNo == curFoodSecurity.PrdLicenseNo).FirstOrDefault();
                            curItem.LocalityLife = orderDbContext.LocalityLifes.Where(entity => entity.ChooseLogis == curLocalityLife.ChooseLogis).FirstOrDefault();
                            curItem.Location = orderDbContext.Locations.Where(entity => curLocation.Address == entity.Address
                                                       && curLocation.City == entity.City
                                                       && curLocation.Country == entity.Country
                                                       && curLocation.District == entity.District
                                                       && curLocation.State == entity.State
                                                       && curLocation.Zip == entity.Zip).FirstOrDefault();
                            curItem.PaimaiInfo = orderDbContext.PaimaiInfos.Where(entity => entity.Deposit == curPaimaiInfo.Deposit).FirstOrDefault();
                            curItem.NetShop = orderDbContext.NetShops.Where(entity => entity.fid == netShopFID).FirstOrDefault();
                            curItem.HandlerStatus = 2;
                            curItem.CreatedDateTime = curItem.CreatedDateTime;
                            curItem.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    // The item is saved before its images, SKUs and videos, because those run in
                    // their own contexts and find the item by NumIid in the database.
                    orderDbContext.SaveChanges();

                    // ItemImgs, PropImgs, Skus and Videos are upserted one element at a time; null
                    // elements count as success and a failure only sets the flag.
                    foreach (ItemImg itemImg in item.ItemImgs)
                    {
                        isSubError = InsertOrUpdateTNItemImgFromOrder100TaskAsync(numIID, itemImg);
                        if (isSubError)
                        {
                            isError = true;
                        }
                    }
                    foreach (PropImg propImg in item.PropImgs)
                    {
                        isSubError = InsertOrUpdateTNPropImgFromOrder100TaskAsync(numIID, propImg);
                        if (isSubError)
                        {
                            isError = true;
                        }
                    }
                    foreach (Sku sku in item.Skus)
                    {
                        isSubError = InsertOrUpdateTNSkuFromOrder100TaskAsync(numIID, sku);
                        if (isSubError)
                        {
                            isError = true;
                        }
                    }
                    foreach (Video video in item.Videos)
                    {
                        isSubError = InsertOrUpdateTNVideoFromOrder100TaskAsync(numIID, video);
                        if (isSubError)
                        {
                            isError = true;
                        }
                    }
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 按商品图片按分页获取商品
        /// </summary>
        /// <param name="numIID"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNItemImgFromOrder100TaskAsync(long numIID, ItemImg itemImg)
        {
            bool isError = false;
            try
            {
                // A null image is treated as nothing to do, not as an error.
                if (itemImg == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Images match on their Id and the item's NumIid through the Item navigation.
                    Model.ItemImg curItemImg = orderDbContext.ItemImgs.Where(item => item.Id == itemImg.Id && item.Item.NumIid == numIID).FirstOrDefault();
                    if (curItemImg == null)
                    {
                        orderDbContext.ItemImgs.Add(new Model.ItemImg
                        {
                            Created = itemImg.Created,
                            Id = itemImg.Id,
                            Position = itemImg.Position,
                            Url = itemImg.Url,
                            Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //修改时间比较，修改过则更新
                        if (curItemImg.Created != itemImg.Created)
                        {
                            // An existing image is rewritten only when its Created differs, so a
                            // new position or URL with the same Created is not written. The Item
                            // link is found by NumIid alone, so when two stored items share a
                            // NumIid the first match is used.
                            curItemImg.Created = itemImg.Created;
                            curItemImg.Id = itemImg.Id;
                            curItemImg.Position = itemImg.Position;
                            curItemImg.Url = itemImg.Url;
                            curItemImg.Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault();
                            curItemImg.HandlerStatus = 2;
                            curItemImg.CreatedDateTime = curItemImg.CreatedDateTime;
                            curItemImg.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 按商品属性图片按分页获取商品
        /// </summary>
        /// <param name="numIID"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNPropImgFromOrder100TaskAsync(long numIID, PropImg propImg)
        {
            bool isError = false;
            try
            {
                if (propImg == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Property images use the same Id plus NumIid match and the same Created-based
                    // change check as item images.
                    Model.PropImg curPropImg = orderDbContext.PropImgs.Where(item => item.Id == propImg.Id && item.Item.NumIid == numIID).FirstOrDefault();
                    if (curPropImg == null)
                    {
                        orderDbContext.PropImgs.Add(new Model.PropImg
                        {
                            Created = propImg.Created,
                            Id = propImg.Id,
                            Position = propImg.Position,
                            Properties = propImg.Properties,
                            Url = propImg.Url,
                            Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //修改时间比较，修改过则更新
                        if (curPropImg.Created != propImg.Created)
                        {
                            curPropImg.Created = propImg.Created;
                            curPropImg.Id = propImg.Id;
                            curPropImg.Position = propImg.Position;
                            curPropImg.Properties = propImg.Properties;
                            curPropImg.Url = propImg.Url;
                            curPropImg.Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault();
                            curPropImg.HandlerStatus = 2;
                            curPropImg.CreatedDateTime = curPropImg.CreatedDateTime;
                            curPropImg.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 按商品SKU按分页获取商品
        /// </summary>
        /// <param name="numIID"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNSkuFromOrder100TaskAsync(long numIID, Sku sku)
        {
            bool isError = false;
            try
            {
                if (sku == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // SKUs match on NSkuId, which holds the API's SkuId, and on the stored NumIid
                    // column compared with the numIID argument. The insert stores sku.NumIid in
                    // that column, so the two values have to agree for a later call to find the
                    // row.
                    Model.Sku curSku = orderDbContext.Skus.Where(item => item.NSkuId == sku.SkuId && item.NumIid == numIID).FirstOrDefault();
                    if (curSku == null)
                    {
                        orderDbContext.Skus.Add(new Model.Sku
                        {
                            Created = sku.Created,
                            Iid = sku.Iid,
                            Modified = sku.Modified,
                            NumIid = sku.NumIid,
                            OuterId = sku.OuterId,
                            Price = sku.Price,
                            Properties = sku.Properties,
                            PropertiesName = sku.PropertiesName,
                            Quantity = sku.Quantity,
                            NSkuId = sku.SkuId,
                            Status = sku.Status,
                            Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        // Unlike the other child upserts, an existing SKU is rewritten on every
                        // call, so HandlerStatus becomes 2 and ModifiedDateTime moves forward even
                        // when nothing changed.
                        curSku.Created = sku.Created;
                        curSku.Iid = sku.Iid;
                        curSku.Modified = sku.Modified;
                        curSku.NumIid = sku.NumIid;
                        curSku.OuterId = sku.OuterId;
                        curSku.Price = sku.Price;
                        curSku.Properties = sku.Properties;
                        curSku.PropertiesName = sku.PropertiesName;
                        curSku.Quantity = sku.Quantity;
                        curSku.NSkuId = sku.SkuId;
                        curSku.Status = sku.Status;
                        curSku.Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault();
                        curSku.HandlerStatus = 2;
                        curSku.CreatedDateTime = curSku.CreatedDateTime;
                        curSku.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 按商品的视频按分页获取商品
        /// </summary>
        /// <param name="numIID"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNVideoFromOrder100TaskAsync(long numIID, Video video)
        {
            bool isError = false;
            try
            {
                if (video == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Videos match on NVideoId, holding the API's VideoId, and on the stored
                    // NumIid against numIID; as with SKUs, the insert stores video.NumIid, which
                    // must equal numIID for later calls to match.
                    Model.Video curVideo = orderDbContext.Videos.Where(item => item.NVideoId == video.VideoId && item.NumIid == numIID).FirstOrDefault();
                    if (curVideo == null)
                    {
                        orderDbContext.Videos.Add(new Model.Video
                        {
                            Created = video.Created,
                            Id = video.Id,
                            Iid = video.Iid,
                            Modified = video.Modified,
                            NumIid = video.NumIid,
                            Url = video.Url,
                            NVideoId = video.VideoId,
                            Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //修改时间比较，修改过则更新
                        if (curVideo.Modified != video.Modified)
                        {
                            // Rewritten only when Modified differs; the Item link is refreshed at
                            // the same time.
                            curVideo.Created = video.Created;
                            curVideo.Id = video.Id;
                            curVideo.Iid = video.Iid;
                            curVideo.Modified = video.Modified;
                            curVideo.NumIid = video.NumIid;
                            curVideo.Url = video.Url;
                            curVideo.NVideoId = video.VideoId;
                            curVideo.Item = orderDbContext.Items.Where(item => item.NumIid == numIID).FirstOrDefault();
                            curVideo.HandlerStatus = 2;
                            curVideo.CreatedDateTime = curVideo.CreatedDateTime;
                            curVideo.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品拍卖信息
        /// </summary>
        /// <param name="paimaiInfo"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNPaimaiInfoFromOrder100TaskAsync(PaimaiInfo paimaiInfo)
        {
            bool isError = false;
            try
            {
                if (paimaiInfo == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Auction info has no id of its own: a row is matched on Deposit, Mode,
                    // Interval, ValidHour and ValidMinute together, so items with equal values
                    // share one row.
                    Model.PaimaiInfo curPaimaiInfo = orderDbContext.PaimaiInfos.Where(item => item.Deposit == paimaiInfo.Deposit
                        && item.Mode == paimaiInfo.Mode
                        && item.Interval == paimaiInfo.Interval
                        && item.ValidHour == paimaiInfo.ValidHour
                        && item.ValidMinute == paimaiInfo.ValidMinute).FirstOrDefault();
                    if (curPaimaiInfo == null)
                    {
                        orderDbContext.PaimaiInfos.Add(new Model.PaimaiInfo
                        {
                            Deposit = paimaiInfo.Deposit,
                            Interval = paimaiInfo.Interval,
                            Mode = paimaiInfo.Mode,
                            Reserve = paimaiInfo.Reserve,
                            ValidHour = paimaiInfo.ValidHour,
                            ValidMinute = paimaiInfo.ValidMinute,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        // A found row already has the same five key values, so the update
                        // effectively changes only Reserve and the status and modification fields.
                        curPaimaiInfo.Deposit = paimaiInfo.Deposit;
                        curPaimaiInfo.Interval = paimaiInfo.Interval;
                        curPaimaiInfo.Mode = paimaiInfo.Mode;
                        curPaimaiInfo.Reserve = paimaiInfo.Reserve;
                        curPaimaiInfo.ValidHour = paimaiInfo.ValidHour;
                        curPaimaiInfo.ValidMinute = paimaiInfo.ValidMinute;
                        curPaimaiInfo.HandlerStatus = 2;
                        curPaimaiInfo.CreatedDateTime = curPaimaiInfo.CreatedDateTime;
                        curPaimaiInfo.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品地点信息
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNLocationFromOrder100TaskAsync(Location location)
        {
            bool isError = false;
            try
            {
                if (location == null)
                {
                    return false;
                }
                // A location whose six fields are all null is skipped as success, so this method
                // stores no all-null row.
                if (location.Address == null
                    && location.City == null
                    && location.Country == null
                    && location.District == null
                    && location.State == null
                    && location.Zip == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Matched on all six address fields, so any difference, even in Zip alone,
                    // creates a new row that items can then be linked to.
                    Model.Location curLocation = orderDbContext.Locations.Where(item => (location.Address == item.Address
                        && location.City == item.City
                        && location.Country == item.Country
                        && location.District == item.District
                        && location.State == item.State
                        && location.Zip == item.Zip)).FirstOrDefault();
                    if (curLocation == null)
                    {
                        orderDbContext.Locations.Add(new Model.Location
                        {
                            Address = location.Address,
                            City = location.City,
                            Country = location.Country,
                            District = location.District,
                            State = location.State,
                            Zip = location.Zip,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        // A found row already equals the input in every field, so the update only
                        // sets HandlerStatus 2 and refreshes ModifiedDateTime.
                        curLocation.Address = location.Address;
                        curLocation.City = location.City;
                        curLocation.Country = location.Country;
                        curLocation.District = location.District;
                        curLocation.State = location.State;
                        curLocation.Zip = location.Zip;
                        curLocation.HandlerStatus = 2;
                        curLocation.CreatedDateTime = curLocation.CreatedDateTime;
                        curLocation.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品生活信息
        /// </summary>
        /// <param name="localityLife"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNLocalityLifeFromOrder100TaskAsync(LocalityLife localityLife)
        {
            bool isError = false;
            try
            {
                if (localityLife == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Matched on Merchant, NetworkId and Expirydate; the remaining fields take the
                    // values of the latest call on update.
                    Model.LocalityLife curLocalityLife = orderDbContext.LocalityLifes.Where(item => (localityLife.Merchant == item.Merchant
                        && localityLife.NetworkId == item.NetworkId
                        && localityLife.Expirydate == item.Expirydate)).FirstOrDefault();
                    if (curLocalityLife == null)
                    {
                        orderDbContext.LocalityLifes.Add(new Model.LocalityLife
                        {
                            ChooseLogis = localityLife.ChooseLogis,
                            Expirydate = localityLife.Expirydate,
                            Merchant = localityLife.Merchant,
                            NetworkId = localityLife.NetworkId,
                            OnsaleAutoRefundRatio = localityLife.OnsaleAutoRefundRatio,
                            RefundRatio = localityLife.RefundRatio,
                            Verification = localityLife.Verification,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        curLocalityLife.ChooseLogis = localityLife.ChooseLogis;
                        curLocalityLife.Expirydate = localityLife.Expirydate;
                        curLocalityLife.Merchant = localityLife.Merchant;
                        curLocalityLife.NetworkId = localityLife.NetworkId;
                        curLocalityLife.OnsaleAutoRefundRatio = localityLife.OnsaleAutoRefundRatio;
                        curLocalityLife.RefundRatio = localityLife.RefundRatio;
                        curLocalityLife.Verification = localityLife.Verification;
                        curLocalityLife.HandlerStatus = 2;
                        curLocalityLife.CreatedDateTime = curLocalityLife.CreatedDateTime;
                        curLocalityLife.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品食品安全信息
        /// </summary>
        /// <param name="foodSecurity"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNFoodSecurityFromOrder100TaskAsync(FoodSecurity foodSecurity)
        {
            bool isError = false;
            try
            {
                if (foodSecurity == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Matched on PrdLicenseNo and DesignCode together; the other twelve fields
                    // follow the latest call.
                    Model.FoodSecurity curFoodSecurity = orderDbContext.FoodSecuritys.Where(item => (item.PrdLicenseNo == foodSecurity.PrdLicenseNo
                        && item.DesignCode == foodSecurity.DesignCode)).FirstOrDefault();
                    if (curFoodSecurity == null)
                    {
                        orderDbContext.FoodSecuritys.Add(new Model.FoodSecurity
                        {
                            Contact = foodSecurity.Contact,
                            DesignCode = foodSecurity.DesignCode,
                            Factory = foodSecurity.Factory,
                            FactorySite = foodSecurity.FactorySite,
                            FoodAdditive = foodSecurity.FoodAdditive,
                            Mix = foodSecurity.Mix,
                            Period = foodSecurity.Period,
                            PlanStorage = foodSecurity.PlanStorage,
                            PrdLicenseNo = foodSecurity.PrdLicenseNo,
                            ProductDateEnd = foodSecurity.ProductDateEnd,
                            ProductDateStart = foodSecurity.ProductDateStart,
                            StockDateEnd = foodSecurity.StockDateEnd,
                            StockDateStart = foodSecurity.StockDateStart,
                            Supplier = foodSecurity.Supplier,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        curFoodSecurity.Contact = foodSecurity.Contact;
                        curFoodSecurity.DesignCode = foodSecurity.DesignCode;
                        curFoodSecurity.Factory = foodSecurity.Factory;
                        curFoodSecurity.FactorySite = foodSecurity.FactorySite;
                        curFoodSecurity.FoodAdditive = foodSecurity.FoodAdditive;
                        curFoodSecurity.Mix = foodSecurity.Mix;
                        curFoodSecurity.Period = foodSecurity.Period;
                        curFoodSecurity.PlanStorage = foodSecurity.PlanStorage;
                        curFoodSecurity.PrdLicenseNo = foodSecurity.PrdLicenseNo;
                        curFoodSecurity.ProductDateEnd = foodSecurity.ProductDateEnd;
                        curFoodSecurity.ProductDateStart = foodSecurity.ProductDateStart;
                        curFoodSecurity.StockDateEnd = foodSecurity.StockDateEnd;
                        curFoodSecurity.StockDateStart = foodSecurity.StockDateStart;
                        curFoodSecurity.Supplier = foodSecurity.Supplier;
                        curFoodSecurity.HandlerStatus = 2;
                        curFoodSecurity.CreatedDateTime = curFoodSecurity.CreatedDateTime;
                        curFoodSecurity.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品详情
        /// </summary>
        /// <param name="descModuleInfo"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNDescModuleInfoFromOrder100TaskAsync(DescModuleInfo descModuleInfo)
        {
            bool isError = false;
            try
            {
                if (descModuleInfo == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Matched on AnchorModuleIds and Type, which are also its only stored data
                    // fields, so a match changes nothing but HandlerStatus and ModifiedDateTime.
                    Model.DescModuleInfo curDescModuleInfo = orderDbContext.DescModuleInfos.Where(item => (item.AnchorModuleIds == descModuleInfo.AnchorModuleIds && item.Type == descModuleInfo.Type)).FirstOrDefault();
                    if (curDescModuleInfo == null)
                    {
                        orderDbContext.DescModuleInfos.Add(new Model.DescModuleInfo
                        {
                            AnchorModuleIds = descModuleInfo.AnchorModuleIds,
                            Type = descModuleInfo.Type,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        curDescModuleInfo.AnchorModuleIds = descModuleInfo.AnchorModuleIds;
                        curDescModuleInfo.Type = descModuleInfo.Type;
                        curDescModuleInfo.HandlerStatus = 2;
                        curDescModuleInfo.CreatedDateTime = curDescModuleInfo.CreatedDateTime;
                        curDescModuleInfo.ModifiedDateTime = System.DateTime.Now;
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// 插入或更新商品下单时间
        /// </summary>
        /// <param name="deliveryTime"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNDeliveryTimeFromOrder100TaskAsync(Kingdee.Order100.SDK.Model.DeliveryTime deliveryTime)
        {
            bool isError = false;
            try
            {
                if (deliveryTime == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Matched on all three stored fields, so a found row already carries the
                    // input's values.
                    Model.DeliveryTime curDeliveryTime = orderDbContext.DeliveryTimes.Where(item => (item.DeliveryTime_ == deliveryTime.DeliveryTime_ && item.DeliveryTimeType == deliveryTime.DeliveryTimeType && item.NeedDeliveryTime == deliveryTime.NeedDeliveryTime)).FirstOrDefault();
                    if (curDeliveryTime == null)
                    {
                        orderDbContext.DeliveryTimes.Add(new Model.DeliveryTime
                        {
                            DeliveryTime_ = deliveryTime.DeliveryTime_,
                            DeliveryTimeType = deliveryTime.DeliveryTimeType,
                            NeedDeliveryTime = deliveryTime.NeedDeliveryTime,
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        if (curDeliveryTime.DeliveryTime_ != deliveryTime.DeliveryTime_)
                        {
                            curDeliveryTime.DeliveryTime_ = deliveryTime.DeliveryTime_;
                            curDeliveryTime.DeliveryTimeType = deliveryTime.DeliveryTimeType;
                            curDeliveryTime.NeedDeliveryTime = deliveryTime.NeedDeliveryTime;
                            curDeliveryTime.HandlerStatus = 2;
                            curDeliveryTime.CreatedDateTime = curDeliveryTime.CreatedDateTime;
                            curDeliveryTime.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 插入或更新订单下子订单信息
        /// </summary>
        /// <param name="tradeTID"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNOrderFromOrder100TaskAsync(string tradeTID, Order order)
        {
            bool isError = false;
            try
            {
                if (order == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Sub-orders match on Oid alone, across all trades and shops.
                    Model.Order curOrder = orderDbContext.Orders.Where(item => item.Oid == order.Oid).FirstOrDefault();
                    if (curOrder == null)
                    {
                        // A new sub-order links to its trade by tradeTID, which the page method
                        // saved just before.
                        orderDbContext.Orders.Add(new Model.Order
                        {
                            AdjustFee = order.AdjustFee,
                            BuyerNick = order.BuyerNick,
                            BuyerRate = order.BuyerRate,
                            Cid = order.Cid,
                            DiscountFee = order.DiscountFee,
                            EndTime = order.EndTime,
                            Iid = order.Iid,
                            IsOversold = order.IsOversold,
                            IsServiceOrder = order.IsServiceOrder,
                            ItemMealId = order.ItemMealId,
                            ItemMealName = order.ItemMealName,
                            Modified = order.Modified,
                            Num = order.Num,
                            NumIid = order.NumIid,
                            Oid = order.Oid,
                            OrderFrom = order.OrderFrom,
                            OuterIid = order.OuterIid,
                            OuterSkuId = order.OuterSkuId,
                            Payment = order.Payment,
                            PicPath = order.PicPath,
                            Price = order.Price,
                            RefundId = order.RefundId,
                            RefundStatus = order.RefundStatus,
                            SellerNick = order.SellerNick,
                            SellerRate = order.SellerRate,
                            SellerType = order.SellerType,
                            SkuId = order.SkuId,
                            SkuPropertiesName = order.SkuPropertiesName,
                            Snapshot = order.Snapshot,
                            SnapshotUrl = order.SnapshotUrl,
                            Status = order.Status,
                            TimeoutActionTime = order.TimeoutActionTime,
                            Title = order.Title,
                            TotalFee = order.TotalFee,
                            Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //修改时间比较，修改过则更新
                        if (curOrder.Modified != order.Modified)
                        {
                            // Rewritten only when Modified differs; the Trade link is refreshed at
                            // the same time.
                            curOrder.AdjustFee = order.AdjustFee;
                            curOrder.BuyerNick = order.BuyerNick;
                            curOrder.BuyerRate = order.BuyerRate;
                            curOrder.Cid = order.Cid;
                            curOrder.DiscountFee = order.DiscountFee;
                            curOrder.EndTime = order.EndTime;
                            curOrder.Iid = order.Iid;
                            curOrder.IsOversold = order.IsOversold;
                            curOrder.IsServiceOrder = order.IsServiceOrder;
                            curOrder.ItemMealId = order.ItemMealId;
                            curOrder.ItemMealName = order.ItemMealName;
                            curOrder.Modified = order.Modified;
                            curOrder.Num = order.Num;
                            curOrder.NumIid = order.NumIid;
                            curOrder.Oid = order.Oid;
                            curOrder.OrderFrom = order.OrderFrom;
                            curOrder.OuterIid = order.OuterIid;
                            curOrder.OuterSkuId = order.OuterSkuId;
                            curOrder.Payment = order.Payment;
                            curOrder.PicPath = order.PicPath;
                            curOrder.Price = order.Price;
                            curOrder.RefundId = order.RefundId;
                            curOrder.RefundStatus = order.RefundStatus;
                            curOrder.SellerNick = order.SellerNick;
                            curOrder.SellerRate = order.SellerRate;
                            curOrder.SellerType = order.SellerType;
                            curOrder.SkuId = order.SkuId;
                            curOrder.SkuPropertiesName = order.SkuPropertiesName;
                            curOrder.Snapshot = order.Snapshot;
                            curOrder.SnapshotUrl = order.SnapshotUrl;
                            curOrder.Status = order.Status;
                            curOrder.TimeoutActionTime = order.TimeoutActionTime;
                            curOrder.Title = order.Title;
                            curOrder.TotalFee = order.TotalFee;
                            curOrder.Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault();
                            curOrder.HandlerStatus = 2;
                            curOrder.CreatedDateTime = curOrder.CreatedDateTime;
                            curOrder.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 插入或更新订单下单品或单量促销信息
        /// </summary>
        /// <param name="tradeTID"></param>
        /// <param name="promotionDetail"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNPromotionDetailFromOrder100TaskAsync(string tradeTID, PromotionDetail promotionDetail)
        {
            bool isError = false;
            try
            {
                if (promotionDetail == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Promotions match on PromotionId alone, across all trades, so the same
                    // PromotionId arriving on a second trade reuses the existing row rather than
                    // adding one.
                    Model.PromotionDetail curPromotionDetail = orderDbContext.PromotionDetails.Where(item => item.PromotionId == promotionDetail.PromotionId).FirstOrDefault();
                    if (curPromotionDetail == null)
                    {
                        orderDbContext.PromotionDetails.Add(new Model.PromotionDetail
                        {
                            DiscountFee = promotionDetail.DiscountFee,
                            GiftItemId = promotionDetail.GiftItemId,
                            GiftItemName = promotionDetail.GiftItemName,
                            GiftItemNum = promotionDetail.GiftItemNum,
                            Id = promotionDetail.Id,
                            PromotionDesc = promotionDetail.PromotionDesc,
                            PromotionId = promotionDetail.PromotionId,
                            PromotionName = promotionDetail.PromotionName,
                            Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //优惠金额比较，变化过则更新
                        if (curPromotionDetail.DiscountFee != promotionDetail.DiscountFee)
                        {
                            // An existing promotion is rewritten, and its Trade link moved to
                            // tradeTID, only when DiscountFee differs; a new name or gift with the
                            // same fee is not written.
                            curPromotionDetail.DiscountFee = promotionDetail.DiscountFee;
                            curPromotionDetail.GiftItemId = promotionDetail.GiftItemId;
                            curPromotionDetail.GiftItemName = promotionDetail.GiftItemName;
                            curPromotionDetail.GiftItemNum = promotionDetail.GiftItemNum;
                            curPromotionDetail.Id = promotionDetail.Id;
                            curPromotionDetail.PromotionDesc = promotionDetail.PromotionDesc;
                            curPromotionDetail.PromotionId = promotionDetail.PromotionId;
                            curPromotionDetail.PromotionName = promotionDetail.PromotionName;
                            curPromotionDetail.Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault();
                            curPromotionDetail.HandlerStatus = 2;
                            curPromotionDetail.CreatedDateTime = curPromotionDetail.CreatedDateTime;
                            curPromotionDetail.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 插入或更新订单服务子订单
        /// </summary>
        /// <param name="tradeTID"></param>
        /// <param name="serviceOrder"></param>
        /// <returns></returns>
        private bool InsertOrUpdateTNServiceOrderFromOrder100TaskAsync(string tradeTID, ServiceOrder serviceOrder)
        {
            bool isError = false;
            try
            {
                if (serviceOrder == null)
                {
                    return false;
                }

                using (var orderDbContext = GetOrderDbContext())
                {
                    if (orderDbContext == null)
                    {
                        return true;
                    }

                    // Service orders match on ServiceId alone, across all trades.
                    Model.ServiceOrder curServiceOrder = orderDbContext.ServiceOrders.Where(item => item.ServiceId == serviceOrder.ServiceId).FirstOrDefault();
                    if (curServiceOrder == null)
                    {
                        orderDbContext.ServiceOrders.Add(new Model.ServiceOrder
                        {
                            BuyerNick = serviceOrder.BuyerNick,
                            ItemOid = serviceOrder.ItemOid,
                            Num = serviceOrder.Num,
                            Oid = serviceOrder.Oid,
                            Payment = serviceOrder.Payment,
                            PicPath = serviceOrder.PicPath,
                            Price = serviceOrder.Price,
                            RefundId = serviceOrder.RefundId,
                            SellerNick = serviceOrder.SellerNick,
                            ServiceDetailUrl = serviceOrder.ServiceDetailUrl,
                            ServiceId = serviceOrder.ServiceId,
                            Title = serviceOrder.Title,
                            TotalFee = serviceOrder.TotalFee,
                            Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault(),
                            HandlerStatus = 1,
                            CreatedDateTime = System.DateTime.Now,
                            ModifiedDateTime = System.DateTime.Now
                        });
                    }
                    else
                    {
                        //价格比较，变化过则更新
                        if (curServiceOrder.Price != serviceOrder.Price)
                        {
                            // Rewritten only when Price differs, so changes in other fields at the
                            // same price are not stored.
                            curServiceOrder.BuyerNick = serviceOrder.BuyerNick;
                            curServiceOrder.ItemOid = serviceOrder.ItemOid;
                            curServiceOrder.Num = serviceOrder.Num;
                            curServiceOrder.Oid = serviceOrder.Oid;
                            curServiceOrder.Payment = serviceOrder.Payment;
                            curServiceOrder.PicPath = serviceOrder.PicPath;
                            curServiceOrder.Price = serviceOrder.Price;
                            curServiceOrder.RefundId = serviceOrder.RefundId;
                            curServiceOrder.SellerNick = serviceOrder.SellerNick;
                            curServiceOrder.ServiceDetailUrl = serviceOrder.ServiceDetailUrl;
                            curServiceOrder.ServiceId = serviceOrder.ServiceId;
                            curServiceOrder.Title = serviceOrder.Title;
                            curServiceOrder.TotalFee = serviceOrder.TotalFee;
                            curServiceOrder.Trade = orderDbContext.Trades.Where(item => item.Tid == tradeTID).FirstOrDefault();
                            curServiceOrder.HandlerStatus = 2;
                            curServiceOrder.CreatedDateTime = curServiceOrder.CreatedDateTime;
                            curServiceOrder.ModifiedDateTime = System.DateTime.Now;
                        }
                    }
                    orderDbContext.SaveChanges();
                }
            }
            catch
            {
                isError = true;
            }
            return isError;
        }

        /// <summary>
        /// 获取商户的网店列表
        /// </summary>
        /// <returns></returns>
        private NetShopResponse GetNetShops()
        {
            // This call counts as one attempt; after three failures in a row the last exception is
            // rethrown to the caller.
            getNetShopsRunNum++;
            NetShopResponse result = null;
            try
            {
                //获取令牌
                if (string.IsNullOrEmpty(mToken))
                {
                    mToken = GetToken();
                }
                // Without a token no request is sent and null comes back, which the callers report
                // as failure.
                if (string.IsNullOrEmpty(mToken))
                {
                    return null;
                }

                IKisClient client = null;
                NetShopRequest req = null;
                // A new client is built for every request against the base plus "rest", with the
                // key and secret from the constructor.
                client = new DefaultKisClient(string.Format("{0}rest", mApiBaseUri), mAppKey, mAppSecret);
                req = new NetShopRequest();
                // The shop-list request passes "1" where the other requests pass the shop's fid.
                result = client.Execute(req, mToken, "1");
                // Reset on success so the next call starts with a fresh budget of three attempts.
                getNetShopsRunNum = 0;
            }
            catch (Exception ex)
            {
                // The retry calls itself at once with no delay; the recursion returns the inner
                // result, and at the third failure the rethrown exception passes out through every
                // enclosing catch to the caller.
                if (getNetShopsRunNum < 3)
                {
                    result = GetNetShops();
                }
                else
                {
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取指定网店订单信息。
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="tradeStatus"></param>
        /// <returns></returns>
        private TradesSoldGetResponse GetNetOrders(int netShopFID, string tradeStatus = "")
        {
            // Counts one attempt; same three-attempt retry as GetNetShops.
            getNetOrdersRunNum++;
            TradesSoldGetResponse result = null;
            try
            {
                //获取令牌
                if (string.IsNullOrEmpty(mToken))
                {
                    // Same lazy token fetch as in GetNetShops; an empty token makes the method
                    // return null.
                    mToken = GetToken();
                }
                if (string.IsNullOrEmpty(mToken))
                {
                    return null;
                }

                IKisClient client = null;
                TradesSoldGetRequest req = null;
                client = new DefaultKisClient(string.Format("{0}rest", mApiBaseUri), mAppKey, mAppSecret);
                req = new TradesSoldGetRequest();
                //获取指定字段数据，如果不填写，则获取指定字段数据等于填写如下字段信息数据
                req.Fields = "seller_nick,buyer_nick,title,type,created,sid,tid,seller_rate,buyer_rate,status,payment,discount_fee,adjust_fee,post_fee,total_fee,pay_time,end_time,modified,consign_time,buyer_obtain_point_fee,point_fee,real_point_fee,received_payment,commission_fee,pic_path,num_iid,num_iid,num,price,cod_fee,cod_status,shipping_type,receiver_name,receiver_state,receiver_city,receiver_district,receiver_address,receiver_zip,receiver_mobile,receiver_phone,orders.title,orders.pic_path,orders.price,orders.num,orders.iid,orders.num_iid,orders.sku_id,orders.refund_status,orders.status,orders.oid,orders.total_fee,orders.payment,orders.discount_fee,orders.adjust_fee,orders.sku_properties_name,orders.item_meal_name,orders.buyer_rate,orders.seller_rate,orders.outer_iid,orders.outer_sku_id,orders.refund_id,orders.seller_type ";
                // Paging is sent only when both shared fields are positive; the callers set them
                // before each fetch, 1 and 1 for the probe.
                if (mPageSize > 0 && mPageNo > 0)
                {
                    req.PageNo = mPageNo;
                    req.PageSize = mPageSize;
                }

                // The constructor's initial date works as the "not set" marker: only a different
                // value is sent as StartCreated or EndCreated. A default(DateTime) cannot reach
                // these fields, because the callers skip default arguments.
                if (mStartCreated != new DateTime(1900, 1, 1))
                {
                    req.StartCreated = mStartCreated;
                }
                if (mEndCreated != new DateTime(1900, 1, 1))
                {
                    req.EndCreated = mEndCreated;
                }

                // Status is added only when non-empty; otherwise no status filter is sent.
                if (!string.IsNullOrEmpty(tradeStatus))
                {
                    req.Status = tradeStatus;
                }

                // The shop's fid is passed to Execute as a string together with the token.
                result = client.Execute(req, mToken, netShopFID.ToString());
                getNetOrdersRunNum = 0;
            }
            catch (Exception ex)
            {
                if (getNetOrdersRunNum < 3)
                {
                    // The retry reads the same shared page and window fields, so it repeats the
                    // same request.
                    result = GetNetOrders(netShopFID, tradeStatus);
                }
                else
                {
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 按时间批量增量（建议每分钟循环调用）
        /// </summary>
        private TradesSoldIncrementGetResponse GetNetIncrementOrders(int netShopFID, string tradeStatus = "")
        {
            // Incremental counterpart of GetNetOrders, with the same token handling and the same
            // three-attempt retry.
            getNetIncrementOrdersRunNum++;
            TradesSoldIncrementGetResponse result = null;
            try
            {
                //获取令牌
                if (string.IsNullOrEmpty(mToken))
                {
                    mToken = GetToken();
                }
                if (string.IsNullOrEmpty(mToken))
                {
                    return null;
                }

                IKisClient client = null;
                TradesSoldIncrementGetRequest req = null;
                client = new DefaultKisClient(string.Format("{0}rest", mApiBaseUri), mAppKey, mAppSecret);
                req = new TradesSoldIncrementGetRequest();
                //获取指定字段数据，如果不填写，则获取指定字段数据等于填写如下字段信息数据
                req.Fields = "seller_nick, buyer_nick, title, type, created, tid, seller_rate,seller_can_rate, buyer_rate,can_rate,status, payment, discount_fee, adjust_fee, post_fee, total_fee, pay_time, end_time, modified, consign_time, buyer_obtain_point_fee, point_fee, real_point_fee, received_payment,pic_path, num_iid, num, price, cod_fee, cod_status, shipping_type, receiver_name, receiver_state, receiver_city, receiver_district, receiver_address, receiver_zip, receiver_mobile, receiver_phone,alipay_id,alipay_no,is_lgtype,is_force_wlb,is_brand_sale,has_buyer_message,credit_card_fee,step_trade_status,step_paid_fee,mark_desc,send_time,,has_yfx,yfx_fee,yfx_id,yfx_type,trade_source,seller_flag,is_daixiao,is_part_consign,orders,service_orders ";
                // Paging is sent only when both shared fields are positive.
                if (mPageSize > 0 && mPageNo > 0)
                {
                    req.PageNo = mPageNo;
                    req.PageSize = mPageSize;
                }

                // Here the shared window fields become StartModified and EndModified, so trades
                // are selected by when they last changed, not when they were created; the daily
                // loop takes this path when isIncrementTrade is true.
                if (mStartCreated != new DateTime(1900, 1, 1))
                {
                    req.StartModified = mStartCreated;
                }
                if (mEndCreated != new DateTime(1900, 1, 1))
                {
                    req.EndModified = mEndCreated;
                }

                if (!string.IsNullOrEmpty(tradeStatus))
                {
                    req.Status = tradeStatus;
                }

                result = client.Execute(req, mToken, netShopFID.ToString());
                getNetIncrementOrdersRunNum = 0;
            }
            catch (Exception ex)
            {
                if (getNetIncrementOrdersRunNum < 3)
                {
                    // The retry repeats the request with the same shared fields.
                    result = GetNetIncrementOrders(netShopFID, tradeStatus);
                }
                else
                {
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <returns></returns>
        private ItemsOnsaleGetResponse GetItemsOnsale(int netShopFID)
        {
            // Same retry scheme; this call counts as one attempt.
            getItemsOnsaleRunNum++;
            ItemsOnsaleGetResponse result = null;
            try
            {
                //获取令牌
                if (string.IsNullOrEmpty(mToken))
                {
                    mToken = GetToken();
                }
                if (string.IsNullOrEmpty(mToken))
                {
                    return null;
                }

                IKisClient client = null;
                ItemsOnsaleGetRequest req = null;
                client = new DefaultKisClient(string.Format("{0}rest", mApiBaseUri), mAppKey, mAppSecret);
                req = new ItemsOnsaleGetRequest();
                //获取指定字段数据，如果不填写，则获取指定字段数据等于填写如下字段信息数据
                req.Fields = "approve_status,num_iid,title,nick,type,cid,pic_url,num,props,valid_thru,list_time,price,has_discount,has_invoice,has_warranty,has_showcase,modified,delist_time,postage_id,seller_cids,outer_id ";
                // Same paging rule, sent through the request's Page_No and Page_Size properties.
                if (mPageSize > 0 && mPageNo > 0)
                {
                    req.Page_No = mPageNo;
                    req.Page_Size = mPageSize;
                }

                // The window is sent as Start_Modified and End_Modified, so items are chosen by
                // modification time.
                if (mStartCreated != new DateTime(1900, 1, 1))
                {
                    req.Start_Modified = mStartCreated;
                }
                if (mEndCreated != new DateTime(1900, 1, 1))
                {
                    req.End_Modified = mEndCreated;
                }

                result = client.Execute(req, mToken, netShopFID.ToString());
                getItemsOnsaleRunNum = 0;
            }
            catch (Exception ex)
            {
                if (getItemsOnsaleRunNum < 3)
                {
                    // The retry repeats the request with the same shared fields.
                    result = GetItemsOnsale(netShopFID);
                }
                else
                {
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 按商品编号
        /// </summary>
        /// <param name="netShopFID"></param>
        /// <param name="numIID"></param>
        /// <returns></returns>
        private ItemGetResponse GetItemDetail(int netShopFID, long numIID)
        {
            // Same retry scheme; this call counts as one attempt.
            getItemDetailRunNum++;
            ItemGetResponse result = null;
            try
            {
                //获取令牌
                if (string.IsNullOrEmpty(mToken))
                {
                    mToken = GetToken();
                }
                if (string.IsNullOrEmpty(mToken))
                {
                    return null;
                }

                IKisClient client = null;
                ItemGetRequest req = null;
                client = new DefaultKisClient(string.Format("{0}rest", mApiBaseUri), mAppKey, mAppSecret);
                req = new ItemGetRequest();
                //获取指定字段数据，如果不填写，则获取指定字段数据等于填写如下字段信息数据
                req.Fields = "detail_url,num_iid,title,nick,type,cid,seller_cids,props,input_pids,input_str,desc,pic_url,num,valid_thru,list_time,delist_time,stuff_status,location,price,post_fee,express_fee,ems_fee,has_discount,freight_payer,has_invoice,has_warranty,has_showcase,modified,increment,approve_status,postage_id,product_id,auction_point,property_alias,item_img,prop_img,sku.sku_id,sku.created,sku.modified,sku.outer_id,sku.properties,sku.properties_name,sku.price,sku.quantity,video,outer_id,is_virtual";
                // One request per item, selected by NumIid; no paging or window is sent.
                req.NumIid = numIID;

                result = client.Execute(req, mToken, netShopFID.ToString());
                getItemDetailRunNum = 0;
            }
            catch (Exception ex)
            {
                if (getItemDetailRunNum < 3)
                {
                    // The retry repeats the same single-item request.
                    result = GetItemDetail(netShopFID, numIID);
                }
                else
                {
                    throw ex;
                }
            }
            return result;
        }


        /// <summary>
        /// 获取接口调用令牌
        /// </summary>
        private string GetToken()
        {
            // Counts one attempt; same three-attempt recursive retry as the Get* methods.
            getTokenRunNum++;
            string token = string.Empty;
            try
            {
                // The payload is the five values joined with commas in this fixed order, with
                // mIsNoDemo written as its integer; a value that itself contains a comma adds an
                // extra field to the payload.
                string data = string.Format("{0},{1},{2},{3},{4}"
                    , mIsNoDemo
                    , mSoftwareCode
                    , mSoftwareNumber
                    , mCompanyName
                    , mCompanyCode);
                // The text is encoded as UTF-8, then Base64, with '+' replaced by '_' and '/' by
                // '-', while padding '=' is kept; for example, Base64 text "ab+c/d==" is sent as
                // "ab_c-d==".
                string data64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(data)).Replace('+', '_').Replace('/', '-');
                Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
                paramsDictionary.Add("data", data64);
                paramsDictionary.Add("v", "1.0");
                paramsDictionary.Add("app_key", mAppKey);
                paramsDictionary.Add("timestamp", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//时间格式必须是这样
                // The signature covers data, v, app_key and timestamp as they stand and is added
                // last, as in OpenNetShopUri.
                paramsDictionary.Add("sign", KisUnits.SignOrder100Request(paramsDictionary, mAppSecret, true));//签名

                //获得请求token
                token = WebUtils.DoPost(string.Format("{0}OAuth/GetToken", mApiBaseUri), paramsDictionary);
                // The response body is parsed as JSON; when it is an object with access_token,
                // that value replaces token. Any other non-empty body is returned unchanged, and
                // callers treat any non-empty string as a token.
                if (!string.IsNullOrEmpty(token))
                {
                    IDictionary m = JsonConvert.Import(token) as IDictionary;
                    if (m != null && m.Contains("access_token"))
                    {
                        token = m["access_token"].ToString();
                        string expires_in = m["expires_in"].ToString();
                    }
                }
                // Reset only after the request and the parsing have succeeded.
                getTokenRunNum = 0;
            }
            catch (Exception ex)
            {
                // Immediate recursive retry while fewer than three attempts have been counted; the
                // third failure rethrows, which OpenNetShopUri does not catch.
                if (getTokenRunNum < 3)
                {
                    token = GetToken();
                }
                else
                {
                    throw ex;
                }
            }
            return token;
        }

        /// <summary>
        /// 获得源数据库连接实例
        /// </summary>
        /// <returns></returns>
        private DatabaseContext.OrderDbContext GetOrderDbContext()
        {
            // Every call builds a new context on a new SqlConnection, and callers dispose it
            // through their using blocks; with the same connection string, SqlClient pooling lets
            // the underlying connection be reused.
            DatabaseContext.OrderDbContext db = null;
            //配置文件成外传参数
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
            // The parser's connection details are used only when both the parser and its
            // KISConnectString are present; otherwise the fixed fallback below is used.
            if (mSourceKISPropsStringParser != null)
            {
                if (mSourceKISPropsStringParser.KISConnectString != null)
                {
                    // SQL Server authentication with a 30-second connect timeout; each of the four
                    // settings is copied only when non-empty, so a missing one keeps the builder's
                    // default.
                    scsb.ConnectTimeout = 30;
                    scsb.IntegratedSecurity = false;
                    if (!string.IsNullOrEmpty(mSourceKISPropsStringParser.KISConnectString.DataSource))
                    {
                        scsb.DataSource = mSourceKISPropsStringParser.KISConnectString.DataSource;
                    }
                    if (!string.IsNullOrEmpty(mSourceKISPropsStringParser.KISConnectString.InitialCatalog))
                    {
                        scsb.InitialCatalog = mSourceKISPropsStringParser.KISConnectString.InitialCatalog;
                    }
                    if (!string.IsNullOrEmpty(mSourceKISPropsStringParser.KISConnectString.UserID))
                    {
                        scsb.UserID = mSourceKISPropsStringParser.KISConnectString.UserID;
                    }
                    if (!string.IsNullOrEmpty(mSourceKISPropsStringParser.KISConnectString.Password))
                    {
                        scsb.Password = mSourceKISPropsStringParser.KISConnectString.Password;
                    }

                    //源数据库
                    db = new DatabaseContext.OrderDbContext(new SqlConnection(scsb.ToString()), true);
                    // Commands may run up to 3600 seconds, one hour, before timing out, which is
                    // separate from the 30-second limit on opening the connection.
                    db.Database.CommandTimeout = 3600;
                    return db;
                }
            }

            //为了取得同一连接，ConnectTimeout必须一致
            scsb.ConnectTimeout = 30;
            // The fallback uses Windows integrated security against a fixed server and catalog, so
            // it works only where the process account has access there.
            scsb.IntegratedSecurity = true;
            scsb.DataSource = "dbserver.example";
            scsb.InitialCatalog = "KILRpt_Sample";
            //源数据库
            db = new DatabaseContext.OrderDbContext(new SqlConnection(scsb.ToString()), true);
            // Same one-hour command timeout as the configured path.
            db.Database.CommandTimeout = 3600;
            return db;
        }
    }
}
