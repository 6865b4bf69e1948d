/*
 * Tests the order path. GetWeborder reads the statuses listed in the OrderSynchState setting,
 * downloads matching trades, stores them in IC_Trade and IC_Weborder, and converts them into ERP
 * web orders in IC_Web2ERPOrders and its entry table. The setting lives in the shared database, so
 * tests that change it put back the two-status value afterwards. The last test calls
 * TaoBaoDAL.UpdateTradeAndOrdersToERP directly with hand-built trades.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using KingDee.K3Common;
using TaoBao.Model;
using Xunit;

namespace WebShop.Tests
{
    public class UpdateWebToERPTests
    {
        private readonly UpdateWebToERP.UpdateWebToERP m_update = new UpdateWebToERP.UpdateWebToERP();

        /// <summary>
        /// Replaces the single OrderSynchState row. The value is a comma-separated status list, and
        /// the empty string lists no status.
        /// </summary>
        private static void SetOrderSynchState(string strValue)
        {
            Db.Query("DELETE FROM IC_SynchSetting WHERE FSettingName='OrderSynchState'");
            Db.Query("INSERT INTO IC_SynchSetting(FSettingName,FSettingValue,FSynchChanged) VALUES('OrderSynchState',@v,0)", "@v", strValue);
        }

        /// <summary>
        /// Removes a trade's header, its lines and its converted order. IC_Web2ERPOrders keys on
        /// the trade ID as text, hence ToString. Entry rows are not touched here.
        /// </summary>
        private static void DeleteTrades(params long[] arrTid)
        {
            foreach (long lTid in arrTid)
            {
                Db.Query("DELETE FROM IC_Weborder WHERE FTradeID=@tid", "@tid", lTid);
                Db.Query("DELETE FROM IC_Trade WHERE FTID=@tid", "@tid", lTid);
                Db.Query("DELETE FROM IC_Web2ERPOrders WHERE FSiteOrderID=@tid", "@tid", lTid.ToString());
            }
        }

        [Fact]
        public void GetWeborderFieldToERP_SeedsFieldsOfBothTablesOnce()
        {
            Db.Query("DELETE FROM IC_WeborderField");

            // Called twice with null: the row count after the first call must not change on the
            // second.
            m_update.GetWeborderFieldToERP(null);
            int iCount = Db.Query("SELECT FFieldName FROM IC_WeborderField").Rows.Count;
            m_update.GetWeborderFieldToERP(null);

            DataTable dt = Db.Query("SELECT FFieldName,FFieldType,FType FROM IC_WeborderField");
            Assert.Equal(iCount, dt.Rows.Count);   // 已有字段时不再写入
            // FType 0 holds order-line fields and FType 1 holds trade fields. The FID column must
            // appear in neither list.
            List<string> lstOrder = dt.Rows.Cast<DataRow>().Where(r => r["FType"].ToString() == "0").Select(r => r["FFieldName"].ToString()).ToList();
            List<string> lstTrade = dt.Rows.Cast<DataRow>().Where(r => r["FType"].ToString() == "1").Select(r => r["FFieldName"].ToString()).ToList();
            Assert.Contains("FOID", lstOrder);
            Assert.Contains("FBuyerMessage", lstTrade);
            Assert.DoesNotContain("FID", lstOrder.Concat(lstTrade));
        }

        [Fact]
        public void GetWeborder_NoConfiguredStatusDownloadsNothing()
        {
            WebshopToStorage storage = Db.Shop("WS-TRADE", 1);
            SetOrderSynchState("");
            DeleteTrades(40001001);

            m_update.GetWeborder(storage);
            // Restored before the assertion, so a failed assertion still leaves the default
            // setting for the next test.
            SetOrderSynchState("WAIT_SELLER_SEND_GOODS,WAIT_BUYER_CONFIRM_GOODS");   // 共用数据库：恢复设置

            Assert.Empty(Db.Query("SELECT 1 FROM IC_Trade WHERE FTID=40001001").Rows);
        }

        [Fact]
        public void GetWeborder_SavesTradesOfConfiguredStatusesAndConvertsThemToErpWebOrders()
        {
            WebshopToStorage storage = Db.Shop("9101", 1);
            SetOrderSynchState("WAIT_SELLER_SEND_GOODS,WAIT_BUYER_CONFIRM_GOODS");
            DeleteTrades(40001001, 40001002, 40001004);
            // Entry rows are keyed by order-line ID and are deleted separately, because
            // DeleteTrades leaves them in place.
            Db.Query("DELETE FROM IC_Web2ERPOrdersEntry WHERE FSiteOrderID IN ('50001001','50001002')");
            Db.Query("DELETE FROM IC_GoodsToMateriel WHERE FWebshopID='9101'");
            // Maps both goods of trade 40001001 to materials. The conversion uses these links to
            // fill FItemID, and DR-002 must come out as item 1002.
            Db.Query("INSERT INTO IC_GoodsToMateriel(FMaterielCode,FNumIID,FWebshopID,FUnit,FUnitID) VALUES('TS-001',10001001,'9101','件',1)");
            Db.Query("INSERT INTO IC_GoodsToMateriel(FMaterielCode,FNumIID,FWebshopID,FUnit,FUnitID) VALUES('DR-002',10001002,'9101','件',1)");

            m_update.GetWeborder(storage);

            DataTable dtTrade = Db.Query("SELECT FTID,FBuyerMessage,FSellerMemo,FWebShopID FROM IC_Trade WHERE FTID IN (40001001,40001002,40001004)");
            // Of the three trades only 40001001 has a configured status, so only one row is
            // stored.
            Assert.Single(dtTrade.Rows);                                  // 未付款、已完成的交易不下载
            Assert.Equal("请尽快发货", dtTrade.Rows[0]["FBuyerMessage"]);   // taobao.trade.fullinfo.get
            Assert.Equal("送小礼品", dtTrade.Rows[0]["FSellerMemo"]);
            Assert.Equal("9101", dtTrade.Rows[0]["FWebShopID"]);
            DataTable dtOrder = Db.Query("SELECT FOID,FEntryID FROM IC_Weborder WHERE FTradeID=40001001 ORDER BY FEntryID");
            Assert.Equal(new[] { "50001001", "50001002" }, dtOrder.Rows.Cast<DataRow>().Select(r => r["FOID"].ToString()));
            DataTable dt = Db.Query("SELECT FOrderID,FBuyerMessage FROM IC_Web2ERPOrders WHERE FSiteOrderID='40001001'");
            Assert.Equal("请尽快发货", dt.Rows[0]["FBuyerMessage"]);
            string strBillNo = dt.Rows[0]["FOrderID"].ToString();
            // The converted order's bill number starts with WO. It then keys both the entry rows
            // and the single t_Log row checked below.
            Assert.StartsWith("WO", strBillNo);
            DataTable dtEntry = Db.Query("SELECT FSiteOrderID,FItemID FROM IC_Web2ERPOrdersEntry WHERE FOrderID=@no ORDER BY FIndex", "@no", strBillNo);
            Assert.Equal(new[] { "50001001", "50001002" }, dtEntry.Rows.Cast<DataRow>().Select(r => r["FSiteOrderID"].ToString()));
            Assert.Equal("1002", dtEntry.Rows[1]["FItemID"].ToString());   // 网店商品对应的 ERP 物料
            Assert.Single(Db.Query("SELECT 1 FROM t_Log WHERE FFunctionID=@no", "@no", strBillNo).Rows);
        }

        [Fact]
        public void GetWeborder_FetchesEveryPageOfAShopWithManyTrades()
        {
            WebshopToStorage storage = Db.Shop("WS-MANY", 3);
            SetOrderSynchState("WAIT_SELLER_SEND_GOODS");
            Db.Query("DELETE FROM IC_Trade WHERE FWebShopID='WS-MANY'");

            m_update.GetWeborder(storage);
            SetOrderSynchState("WAIT_SELLER_SEND_GOODS,WAIT_BUYER_CONFIRM_GOODS");

            // 网关的店铺 3 有 501 笔交易：每页至多 100 行，共 6 页
            Assert.Equal(501, Db.Query("SELECT FTID FROM IC_Trade WHERE FWebShopID='WS-MANY'").Rows.Count);
        }

        [Fact]
        public void UpdateTradeAndOrdersToERP_FailedTradeDoesNotStopThePage()
        {
            WebshopToStorage storage = Db.Shop("WS-PAGE", 1);
            DeleteTrades(49000001, 49000002);
            // The 60-character receiver name makes the first trade fail to save. The second trade
            // is ordinary and must still be saved and converted.
            List<Trade> lstTrades = new List<Trade> { NewTrade(49000001, new string('长', 60)), NewTrade(49000002, "张三") };
            List<Trade> lstSynTrades = new List<Trade>();

            // lstSynTrades is passed by ref and collects the trades that saved, which the last
            // assertion inspects.
            TaoBaoDAL.UpdateTradeAndOrdersToERP(storage, lstTrades, ref lstSynTrades, 1, 2);

            Assert.Single(Db.Query("SELECT 1 FROM IC_Trade WHERE FTID=49000002").Rows);
            Assert.Equal(new long?[] { 49000002 }, lstSynTrades.Select(t => t.TId));   // 只转换保存成功的交易
        }

        /// <summary>
        /// Builds the smallest trade the save accepts here: one line whose OID is the trade ID plus
        /// 1000000 (49000002 gives 50000002), tied back by TradeId.
        /// </summary>
        private static Trade NewTrade(long lTid, string strReceiverName)
        {
            Trade trade = new Trade();
            trade.TId = lTid;
            trade.ReceiverName = strReceiverName;
            trade.WebshopID = "WS-PAGE";
            trade.orders = new List<WebOrder> { new WebOrder() };
            trade.orders[0].OID = lTid + 1000000;
            trade.orders[0].TradeId = lTid;
            return trade;
        }
    }
}
