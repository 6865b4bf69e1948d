/*
 * Downloads sold trades for one store from the Taobao TOP API and writes them into the local
 * database and ERP through TaoBaoDAL. GetWeborder first sends a count-only request and sizes pages
 * from the total. It then runs GetTradPageData once per page through a delegate. Each page call
 * requests that page once per order state, adds the buyer message and seller memo to every
 * returned trade from a full-info call, and stores the trades. A single TradesSoldGetRequest is
 * shared and rewritten by TradesSoldGetPageRequest before every execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Top.Api.Domain;
using Top.Api.Request;
using Top.Api.Response;
using Top.Api.Util;
using Top.Api;
using System.Data;
using KingDee.K3Common;
using TaoBao.Model;
using System.Threading;

namespace UpdateWebToERP
{
    public class UpdateWebToERP : IUpdateWebToERP
    {
       
        public void GetWeborderFieldToERP(WebshopToStorage storage)
        {
            try
            {
                TaoBaoDAL.UpdateWeborderFieldToERP();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers never see a failure from this
                // step.
                Log.Write("GetWeborderFieldToERP:" + ex);
            }
        }
        /// <summary>
        /// The signature matches GetTradPageData so it can be started with BeginInvoke; EndInvoke
        /// copies the ref parameters back to the caller's variables.
        /// </summary>
        private delegate void GetWebOrderHandler(WebshopToStorage storage, ITopClient topClient, ref TradesSoldGetRequest req, ref TradesSoldGetResponse response, ref int ncount, int iPageNo, int iPageSize, List<string> lstState, ref List<Trade> lstTrades);
        /// <summary>
        /// 交易信息分页请求
        /// </summary>
        /// <param name="req"></param>
        /// <param name="iPageSize"></param>
        /// <param name="iPageNo"></param>
        /// <param name="strStatus"></param>
        private static void TradesSoldGetPageRequest(ref TradesSoldGetRequest req, int iPageSize, int iPageNo,string strStatus)
        {
            // The full field list is set again on every call, which replaces the title-only list
            // left behind by a count request.
            req.Fields = @"seller_nick,buyer_nick,title,type,created,sid,tid,seller_rate,buyer_rate,status,payment,discount_fee,
                            adjust_fee,post_fee,total_fee,pay_time,end_time,modified,consign_time,buyer_obtain_point_fee,point_fee,
                                real_point_fee,received_payment,commission_fee,pic_path,num_iid,num_iid,num,price,cod_fee,cod_status,shipping_type,
                                    receiver_name,receiver_state,receiver_city,receiver_district,receiver_address,receiver_zip,receiver_mobile,
                                        receiver_phone,orders.title,orders.pic_path,orders.price,orders.num,orders.iid,orders.num_iid,orders.sku_id,
                                            orders.refund_status,orders.status,orders.oid,orders.total_fee,orders.payment,orders.discount_fee,
                                                orders.adjust_fee,orders.sku_properties_name,orders.item_meal_name,orders.buyer_rate,orders.seller_rate,
                                                    orders.outer_iid,orders.outer_sku_id,orders.refund_id,orders.seller_type";

            // Paging is applied only when both values are positive. The count request passes 0 and
            // 0, so no page is set then, but values set by an earlier call stay on the shared
            // object.
            if (iPageSize>0 && iPageNo > 0)
            {
                //分页
                req.PageNo = iPageNo;
                req.PageSize = iPageSize;
            }

            req.Status = strStatus;
            // The comparison is against string.Empty, so a null status keeps the full field list.
            if (string.Empty == strStatus)
            {
                //如果状态为空 则目的是获取交易信息返回的总记录数，所以减少请求字段
                req.Fields = "title";
            }         
        }      
        public void GetWeborder(WebshopToStorage storage)
        {
            ITopClient topClient = null;
            TradesSoldGetRequest req = null;
            TradesSoldGetResponse response = null;
            int ncount = 1;
            List<string> lstState = null;
            List<Trade> lstTrades = null;
            long nTotalresult = 0;    //获取总条目数
            // threadCount both divides the total when sizing pages and sets the number of slots in
            // results.
            int threadCount = 5;  //线程数       
            int pagesize = 100;   //每页行数不能超过100
            int nErrCount = 0;
            IAsyncResult[] results = new IAsyncResult[threadCount];
            try
            {
                topClient = TaoBaoConverter.GetInstance(storage);//TopClient

                req = new TradesSoldGetRequest { };
              
                // When this is configured, the created-time window comes from the stored
                // syncBeginDate and syncEndDate values; otherwise no window is set.
                if (Config.AssignTime == true)
                {
                    req.StartCreated = TaoBaoDAL.GetTradeStartTime("syncBeginDate");
                    req.EndCreated = TaoBaoDAL.GetTradeStartTime("syncEndDate"); 
                }

                lstState = TaoBaoConverter.GetUpdateOrderStatus(TaoBaoDAL.GetSynchOrderSynchState());//获取需要下载的交易类型
                
                // An empty status gives a title-only request with no paging, whose only use is to
                // read TotalResults.
                TradesSoldGetPageRequest(ref req, 0, 0, string.Empty);//请求淘宝订单信息总记录数
               
                Log.Write("GetWeborder 开始调用   taobao.trades.sold.get 下载交易信息");
                response = topClient.Execute(req, storage.SessionKey);//下载交易信息   
                // The state list is checked only after the count call, so an empty list still
                // costs one API request.
                if (TaoBaoConverter.XmlError(response.Body, storage) == true)  //非调用错误
                {
                    if (lstState == null || lstState.Count == 0)   //没有需交易信息
                    { 
                        return;
                    }
                    lstTrades = new List<Trade>(); 
               
                    GetWebOrderHandler handler = new GetWebOrderHandler(GetTradPageData);
                    results = new IAsyncResult[threadCount];

                    // Worked example for the page size below: 230 trades gives ceil(230/5)=46,
                    // which is under 100, so 46 per page and 5 pages. 1000 trades gives
                    // ceil(1000/5)=200, which is capped to 100, so 10 pages.
                    nTotalresult = response.TotalResults; //交易信息的数量                   
                    //计算获取交易信息的每页行数（不超过100）
                    pagesize = (int)Math.Min(pagesize, Math.Ceiling((float)nTotalresult / (float)threadCount)); 
                    // This check must stay ahead of the page-count division, because pagesize is 0
                    // here when the total is 0.
                    if (nTotalresult == 0)
                    {
                        Log.Write("没有可以同步的淘宝订单");
                        return;
                    }
                    try
                    {
                        // The total counts trades of every status, while each page is later
                        // fetched once per state in lstState.
                        ncount = (int)Math.Ceiling((float)nTotalresult / (float)pagesize);   //分页数量
                        for (int i = 1; i <= ncount; i++)
                        {                         
                            // EndInvoke directly after BeginInvoke blocks until that page is done,
                            // so pages are processed one after another in page order. results only
                            // cycles through threadCount slots.
                            results[(i - 1) % threadCount] = handler.BeginInvoke(storage, topClient, ref req, ref response, ref ncount, i, pagesize, lstState, ref lstTrades, null, null);
                            handler.EndInvoke(ref req, ref response, ref ncount, ref lstTrades, results[(i - 1) % threadCount]);
                        }
                    }
                    catch (Exception ex)
                    {

                        // An exception escaping a page call ends the loop, so later pages are not
                        // fetched in this run.
                        nErrCount++;
                        Log.Write("GetWebPageData 异常：" + ex.Message);
                    }
                    finally
                    {
                        // This is logged even when the loop ended early through an exception.
                        Log.Write("GetWebPageData 所有线程全部下载完成");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from client creation, the state lookup or the count call end the sync
                // here without being rethrown.
                Log.Write("GetWeborder 失败：" + ex);
            }
        }
        /// <summary>
        /// 根据每页指定的行数分页获取记录
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="topClient"></param>
        /// <param name="req"></param>
        /// <param name="response"></param>
        /// <param name="ncount"></param>
        /// <param name="iPageNo"></param>
        /// <param name="iPageSize"></param>
        /// <param name="lstState"></param>
        /// <param name="lstTrades"></param>
        private void GetTradPageData(WebshopToStorage storage, ITopClient topClient, ref TradesSoldGetRequest req, ref TradesSoldGetResponse response, ref int ncount, int iPageNo, int iPageSize, List<string> lstState, ref List<Trade> lstTrades)
        {

            // The error count is shared by all states in this call, so failures on earlier states
            // use up retries for later ones.
            int nErrCount = 0;                        
            Log.Write("GetTradPageData " + " 开始分页获取订单数据 页码：" + iPageNo + " 数量:" + iPageSize);
            foreach (var state in lstState)
            {               
                    // Each state retries the same page until it succeeds or the give-up rule in
                    // the catch block is met.
                    while (true)
                    {
                        try
                        {
                            //请求淘宝订单信息
                            TradesSoldGetPageRequest(ref req, iPageSize, iPageNo, state);
                            // The shared req was just rewritten with this page, size and state, so
                            // the previous state's values do not carry over.
                            response = topClient.Execute(req, storage.SessionKey);

                            List<Trade> lstTradeState = new List<Trade>();  
                          
                            //解析订单数据
                            lstTradeState = TaoBaoConverter.XMLToTradeList(storage, response.Body, lstState,ref lstTradeState);  //分页获取交易单     
                            // XMLToTradeList receives the whole state list and the ref list, and
                            // its return value replaces lstTradeState.
                            if (lstTradeState != null && lstTradeState.Count > 0)
                            {
                                // This makes one extra full-info request per trade, so a page of
                                // 100 trades costs 100 more API calls.
                                foreach (Trade trade in lstTradeState)//额外的获取交易的备注信息  卖家 买家备注
                                {
                                    //taobao.trade.fullinfo.get

                                    TradeFullinfoGetRequest tradereq = new TradeFullinfoGetRequest();
                                    tradereq.Fields = "buyer_message,seller_memo";
                                    tradereq.Tid = trade.TId;
                                    TradeFullinfoGetResponse tradeRes = topClient.Execute(tradereq, storage.SessionKey);

                                    // Trades whose full-info call reports an error keep their
                                    // notes unset and are still written below.
                                    if (TaoBaoConverter.XmlError(tradeRes.Body, storage) == true) //非调用错误
                                    {
                                        DataTable dt = TaoBaoConverter.CXmlToDataSet(tradeRes.Body, "trade");
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dt.Rows)
                                            {
                                                // Each column is read only if it is present in the
                                                // parsed table, so a missing field leaves the
                                                // trade's value unchanged.
                                                if (dr.Table.Columns.Contains("buyer_message"))
                                                {                                               //买家备注
                                                    trade.Buyer_message = dr["buyer_message"].ToString();
                                                }
                                                if (dr.Table.Columns.Contains("Seller_Memo"))  //卖家备注
                                                {
                                                    trade.Seller_Memo = dr["Seller_Memo"].ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                                
                                    List<Trade> lstSynTrades = new List<Trade>();
                                    // UpdateTradeAndOrdersToERP fills lstSynTrades, and only that
                                    // list is passed on to the ERP conversion, along with the page
                                    // number and size.
                                    if (lstTradeState.Count > 0)
                                    {
                                        //根据交易状态 对数据 订单更新到本地数据库
                                        TaoBaoDAL.UpdateTradeAndOrdersToERP(storage, lstTradeState, ref lstSynTrades, iPageNo, iPageSize);
                                        TaoBaoDAL.ConvertTradeToWeb2ERP(storage, lstSynTrades, iPageNo, iPageSize);
                                    }
                               
                            }
                            // Each successful state overwrites lstTrades. After all states it
                            // holds only the last state's trades, or null if parsing returned
                            // null.
                            lstTrades = lstTradeState;   
                            break;                       
                        }
                        catch (Exception ex)
                        {
                            nErrCount++;
                            Log.Write("GetTradPageData 分页订单获取失败！" + ex.Message + " 失败次数：" + nErrCount);
                            // Waits three seconds before retrying the same page and state.
                            Thread.Sleep(3000);
                            // The last page gives up after its first failure. Other pages retry
                            // until the shared count reaches 100; after that, any failure on a
                            // later state also gives up at once.
                            if (iPageNo == ncount || nErrCount >= 100)
                            {
                                //如果是最后一个分页依然请求失败！
                                Log.Write("GetTradPageData 订单获取失败！" + ex.Message);
                                break;
                            }
                        }
                    }
              
            }
           
        }
       
    }
}
