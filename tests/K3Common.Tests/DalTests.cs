/*
 * Integration tests for the data layer (TaoBaoDAL, TaoBaoConverter, MidData) against a SQL Server
 * database. Each test points the library at the test database through Db.Connect, seeds rows with
 * parameterised SQL through Db.Query, calls one library method and reads the tables back. Shop IDs
 * and codes come from NewID or random numbers, so rows left by earlier runs do not collide with a
 * new run's rows. Nothing is deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using KingDee.K3Common;
using KingDee.K3MidData;
using TaoBao.Model;
using Top.Api.Domain;
using Xunit;

namespace K3Common.Tests
{
    public class DalTests
    {
        /// <summary>
        /// Returns "T" followed by the first nine hex digits of a new GUID, for example T3f2a9c01b,
        /// which is unique enough to key one test's rows.
        /// </summary>
        private static string NewID()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 9);
        }

        /// <summary>
        /// Inserts a shop bound to storage CK01 with the given FUnUsed flag and returns the FID the
        /// database assigned. Because it reads Rows[0] by FWebshopID, the ID passed in must not
        /// already exist.
        /// </summary>
        private static int AddShop(string strWebshopID, int iUnUsed)
        {
            Db.Query(@"INSERT INTO IC_WebshopToStorage (FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey,FUnUsed)
                       VALUES (@storage,@id,@name,@site,@key,@pwd,@session,@unused)",
                "@storage", "CK01", "@id", strWebshopID, "@name", "shop " + strWebshopID, "@site", "http://127.0.0.1/",
                "@key", "12345678", "@pwd", "test-secret-1", "@session", "test-session-1", "@unused", iUnUsed);
            return Convert.ToInt32(Db.Query("SELECT FID FROM IC_WebshopToStorage WHERE FWebshopID=@id", "@id", strWebshopID).Rows[0]["FID"]);
        }

        /// <summary>
        /// Upserts one IC_SynchSetting row by name in a single batch: it inserts when the name is
        /// absent and otherwise overwrites the value and FSynchChanged, so repeated calls leave one
        /// row.
        /// </summary>
        private static void SetSetting(string strName, string strValue, int iChanged)
        {
            Db.Query(@"IF NOT EXISTS (SELECT 1 FROM IC_SynchSetting WHERE FSettingName=@name)
                       BEGIN INSERT INTO IC_SynchSetting (FSettingName,FSettingValue,FSynchChanged) VALUES (@name,@settingValue,@changed) END
                       ELSE BEGIN UPDATE IC_SynchSetting SET FSettingValue=@settingValue,FSynchChanged=@changed WHERE FSettingName=@name END",
                "@name", strName, "@settingValue", strValue, "@changed", iChanged);
        }

        [Fact]
        public void GetWebshopToStorages_Mode3_OnlyWhileClientAsksForOrders()
        {
            Db.Connect();
            string strWebshopID = NewID();
            // syncWEBID holds the shop's numeric FID, not its FWebshopID string.
            SetSetting("syncWEBID", AddShop(strWebshopID, 0).ToString(), 0);

            // FSynchChanged 101 on StartSyncFromVB is the order request; with 0 the same setting
            // carries no request and mode 3 must return nothing.
            SetSetting("StartSyncFromVB", "1", 101);
            List<WebshopToStorage> lstAsked = TaoBaoDAL.GetWebshopToStorages(3);
            SetSetting("StartSyncFromVB", "1", 0);
            List<WebshopToStorage> lstNotAsked = TaoBaoDAL.GetWebshopToStorages(3);   // if EXISTS 不成立：没有结果集

            // Single also fails if more than one shop comes back.
            Assert.Equal(strWebshopID, lstAsked.Single().WebshopID);
            Assert.Empty(lstNotAsked);
        }

        [Fact]
        public void GetSynTimeQueue_HourSteps()
        {
            Db.Connect();
            string strWebshopID = NewID();
            Db.Query(@"INSERT INTO IC_SynchSettingTime (FSynchType,FInterval,FIntervalUnit,FBeginTime,FEndTime,FWebShopID)
                       VALUES (1,1,'H',@beginTime,@endTime,@id)",
                "@beginTime", new DateTime(2024, 1, 1, 8, 0, 0), "@endTime", new DateTime(2024, 1, 1, 10, 0, 0), "@id", strWebshopID);

            // The queue holds dictionaries from shop ID to time string for every shop in the
            // table, so the filter keeps only this test's shop while preserving the order.
            List<string> lstTime = TaoBaoDAL.GetSynTimeQueue().Where(d => d.ContainsKey(strWebshopID)).Select(d => d[strWebshopID]).ToList();

            // The window runs from 08:00 to 10:00 in 1-hour steps. The begin itself is not queued,
            // but each later step up to and including the end is.
            Assert.Equal(new[] { "09:00:00", "10:00:00" }, lstTime);
        }

        [Fact]
        public void GetSynTimeQueue_StepsByTheInterval()
        {
            Db.Connect();
            string strWebshopID = NewID();
            // Each row is interval, unit, begin hour, begin minute, end hour, end minute: 2H over
            // 08:00–12:00, 30M over 13:00–14:00 and 20S over 15:00–15:01.
            foreach (object[] row in new[] { new object[] { 2, "H", 8, 0, 12, 0 }, new object[] { 30, "M", 13, 0, 14, 0 }, new object[] { 20, "S", 15, 0, 15, 1 } })
            {
                Db.Query(@"INSERT INTO IC_SynchSettingTime (FSynchType,FInterval,FIntervalUnit,FBeginTime,FEndTime,FWebShopID)
                           VALUES (1,@interval,@unit,@beginTime,@endTime,@id)", "@interval", row[0], "@unit", row[1],
                    "@beginTime", new DateTime(2024, 1, 1, (int)row[2], (int)row[3], 0), "@endTime", new DateTime(2024, 1, 1, (int)row[4], (int)row[5], 0), "@id", strWebshopID);
            }

            List<string> lstTime = TaoBaoDAL.GetSynTimeQueue().Where(d => d.ContainsKey(strWebshopID)).Select(d => d[strWebshopID]).ToList();

            // Traced per window: 8h plus 2h gives 10:00 and then 12:00; 13:00 plus 30m gives 13:30
            // and then 14:00; 15:00 plus 20s gives 15:00:20, 15:00:40 and 15:01:00. The three
            // windows follow one another.
            Assert.Equal(new[] { "10:00:00", "12:00:00", "13:30:00", "14:00:00", "15:00:20", "15:00:40", "15:01:00" }, lstTime);
        }

        [Fact]
        public void HaveRelationAuxID_SingleAuxFound_ReportsRelation()
        {
            Db.Connect();
            WebshopToStorage storage = new WebshopToStorage();
            storage.WebshopID = NewID();
            string strCode = NewID();
            Db.Query("INSERT INTO IC_WebAttrName (FCid,FPid,FPropName) VALUES (7001,1627207,@name)", "@name", strCode + "颜色");
            Db.Query("INSERT INTO IC_WebAttrValue (FCid,FPid,FVid,FName) VALUES (7001,1627207,28320,@name)", "@name", strCode + "白色");
            Db.Query(@"INSERT INTO IC_GoodsToMaterielAttr (FWebAttrType,FWebAttrName,FMaterielCode,FAttrType,FAttrCode,FAttrName,FWebshopID)
                       VALUES (@type,@name,'TS-001',3001,@code,'白色',@id)", "@type", strCode + "颜色", "@name", strCode + "白色", "@code", strCode, "@id", storage.WebshopID);
            Db.Query("INSERT INTO t_AuxItem (FItemID,FItemClassID,FNumber,FName) VALUES (30011,3001,@code,'白色')", "@code", strCode);
            int iAuxPropID = 0;
            StringBuilder sbErrorSKU = new StringBuilder();

            // The seeded rows form one chain: from pid:vid "1627207:28320" in category 7001,
            // through the attribute name and value text (prefixed with strCode so they are
            // unique), to the mapping for TS-001 and aux class 3001, and on to t_AuxItem 30011.
            // The call is expected to follow it, return true and hand back that FItemID through
            // iAuxPropID.
            bool bHave = TaoBaoDAL.HaveRelationAuxID(storage, new[] { "1627207:28320" }, 7001, 3001, ref iAuxPropID, ref sbErrorSKU, "TS-001");

            Assert.Equal(30011, iAuxPropID);
            Assert.True(bHave);
        }

        [Fact]
        public void GetAvailableStockNumber_NoStockRows_IsZero()
        {
            Db.Connect();
            DataTable dtStock = new DataTable();
            dtStock.Columns.Add("FItemID");

            // A stock table with only an FItemID column and no rows must yield 0m instead of
            // throwing.
            Assert.Equal(0m, TaoBaoDAL.GetAvailableStockNumber(dtStock, "01", "0"));
        }

        [Fact]
        public void ConvertTradeToWeb2ERP_LineThatFailsToConvert_WritesNothingOfTheTrade()
        {
            Db.Connect();
            string strWebshopID = new Random().Next(100000, 999999).ToString();
            AddShop(strWebshopID, 0);
            WebshopToStorage storage = TaoBaoDAL.GetStorageInstance(strWebshopID);
            //第二行商品的计量单位换算率为 0，转换该行时出错
            Db.Query("IF NOT EXISTS (SELECT 1 FROM t_MeasureUnit WHERE FItemID=90) BEGIN INSERT INTO t_MeasureUnit (FMeasureUnitID,FItemID,FNumber,FName,FCoefficient) VALUES (90,90,'ZERO','零率',0) END");
            // Item 31 maps to TS-001 in unit 1, and item 32 maps to DR-002 in unit 90, whose
            // coefficient was seeded as 0.
            Db.Query("INSERT INTO IC_GoodsToMateriel (FMaterielCode,FNumIID,FWebshopID,FUnit,FUnitID) VALUES ('TS-001',31,@id,'件',1)", "@id", strWebshopID);
            Db.Query("INSERT INTO IC_GoodsToMateriel (FMaterielCode,FNumIID,FWebshopID,FUnit,FUnitID) VALUES ('DR-002',32,@id,'零率',90)", "@id", strWebshopID);
            Trade trade = new Trade();
            // The trade ID is built from the clock: milliseconds modulo 10^11, times 10, so it
            // ends in 0 and the order IDs TId+1 and TId+2 stay within this trade. For example, a
            // remainder of 12345678901 gives TId 123456789010 and orders ...011 and ...012.
            trade.TId = DateTime.Now.Ticks / 10000 % 100000000000 * 10;
            trade.WebshopID = strWebshopID;
            trade.ReceiverName = "张三";
            trade.ReceiverAddress = "文三路 1 号";
            trade.Payment = 30;
            for (int i = 1; i <= 2; i++)
            {
                WebOrder order = new WebOrder();
                order.OID = trade.TId + i;
                order.TradeId = trade.TId;
                order.NumIId = 30 + i;
                order.Num = 1;
                order.Price = 15;
                order.Payment = 15;
                trade.orders.Add(order);
            }
            List<Trade> lstSynTrades = new List<Trade>();

            // The trade and its two lines are stored first and collected into lstSynTrades, and
            // the conversion then runs on that list.
            TaoBaoDAL.UpdateTradeAndOrdersToERP(storage, new List<Trade> { trade }, ref lstSynTrades, 1, 1);
            TaoBaoDAL.ConvertTradeToWeb2ERP(storage, lstSynTrades, 1, 1);

            // The trade was collected, yet neither the header nor the first line, which converts
            // fine, may be written. A failing line therefore keeps the whole trade out.
            Assert.Single(lstSynTrades);
            Assert.Empty(Db.Query("SELECT 1 FROM IC_Web2ERPOrders WHERE FSiteOrderID=@tid", "@tid", trade.TId.ToString()).Rows);
            Assert.Empty(Db.Query("SELECT 1 FROM IC_Web2ERPOrdersEntry WHERE FSiteOrderID=@oid", "@oid", (trade.TId + 1).ToString()).Rows);
        }

        [Fact]
        public void GoodsCatalog_SavedTwice_UpdatesInsteadOfInserting()
        {
            Db.Connect();
            WebshopToStorage storage = new WebshopToStorage();
            storage.WebshopID = NewID();
            ItemCat itemCat = new ItemCat();
            itemCat.Cid = 50000436;

            itemCat.Name = "T恤";
            // The test uses GetWebshopGoodsCatalog as the save step for the rows that
            // WebshopGoodsCatalogToList builds for the shop.
            TaoBaoDAL.GetWebshopGoodsCatalog(TaoBaoConverter.WebshopGoodsCatalogToList(storage, new List<ItemCat> { itemCat }));
            itemCat.Name = "短袖T恤";
            TaoBaoDAL.GetWebshopGoodsCatalog(TaoBaoConverter.WebshopGoodsCatalogToList(storage, new List<ItemCat> { itemCat }));

            DataTable dt = Db.Query("SELECT FCatname FROM IC_WebshopGoodCatalog WHERE FWebshopID=@id AND FCid=@cid", "@id", storage.WebshopID, "@cid", 50000436L);
            // One row carrying the second name shows that the second save updated the row and did
            // not add another.
            Assert.Single(dt.Rows);
            Assert.Equal("短袖T恤", dt.Rows[0]["FCatname"]);
        }
        [Fact]
        public void ExecuteSqlBatch_CommitsAllOrNothing()
        {
            Db.Connect();
            string strInsert = "INSERT INTO IC_SynchLog (FWebshopID,FLogDesc) VALUES (@shopID,@logDesc)";
            string strOk = NewID();
            string strRolledBack = NewID();
            Dictionary<string, object> dictOk = new Dictionary<string, object>();
            // Keys are the SQL text plus "|*|" and a sequence number, which lets the same
            // statement appear twice in one dictionary. The values are the SqlParameter arrays for
            // each statement.
            dictOk.Add(strInsert + "|*|1", new SqlParameter[] { new SqlParameter("@shopID", strOk), new SqlParameter("@logDesc", "a") });
            dictOk.Add(strInsert + "|*|2", new SqlParameter[] { new SqlParameter("@shopID", strOk), new SqlParameter("@logDesc", "b") });
            Dictionary<string, object> dictBad = new Dictionary<string, object>();
            dictBad.Add(strInsert + "|*|1", new SqlParameter[] { new SqlParameter("@shopID", strRolledBack), new SqlParameter("@logDesc", "a") });
            dictBad.Add("INSERT INTO IC_NoSuchTable (FID) VALUES (1)|*|2", new SqlParameter[0]);

            // ExecuteSql returns 1 when every statement ran and 0 when one failed. The bad batch's
            // first insert must also be rolled back, as the last assert checks.
            Assert.Equal(1, MidData.ExecuteSql(dictOk));
            Assert.Equal(0, MidData.ExecuteSql(dictBad));
            Assert.Equal(2, Db.Query("SELECT FID FROM IC_SynchLog WHERE FWebshopID=@id", "@id", strOk).Rows.Count);
            Assert.Empty(Db.Query("SELECT FID FROM IC_SynchLog WHERE FWebshopID=@id", "@id", strRolledBack).Rows);
        }
    }
}
