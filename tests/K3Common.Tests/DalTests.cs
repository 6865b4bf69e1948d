using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        private static string NewID()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 9);
        }

        private static int AddShop(string strWebshopID, int iUnUsed)
        {
            Db.Query(@"INSERT INTO IC_WebshopToStorage (FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey,FUnUsed)
                       VALUES (@storage,@id,@name,@site,@key,@pwd,@session,@unused)",
                "@storage", "CK01", "@id", strWebshopID, "@name", "shop " + strWebshopID, "@site", "http://127.0.0.1/",
                "@key", "12345678", "@pwd", "test-secret-1", "@session", "test-session-1", "@unused", iUnUsed);
            return Convert.ToInt32(Db.Query("SELECT FID FROM IC_WebshopToStorage WHERE FWebshopID=@id", "@id", strWebshopID).Rows[0]["FID"]);
        }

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
            SetSetting("syncWEBID", AddShop(strWebshopID, 0).ToString(), 0);

            SetSetting("StartSyncFromVB", "1", 101);
            List<WebshopToStorage> lstAsked = TaoBaoDAL.GetWebshopToStorages(3);
            SetSetting("StartSyncFromVB", "1", 0);
            List<WebshopToStorage> lstNotAsked = TaoBaoDAL.GetWebshopToStorages(3);   // if EXISTS 不成立：没有结果集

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

            List<string> lstTime = TaoBaoDAL.GetSynTimeQueue().Where(d => d.ContainsKey(strWebshopID)).Select(d => d[strWebshopID]).ToList();

            Assert.Equal(new[] { "09:00:00", "10:00:00" }, lstTime);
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
            TaoBaoDAL.GetWebshopGoodsCatalog(TaoBaoConverter.WebshopGoodsCatalogToList(storage, new List<ItemCat> { itemCat }));
            itemCat.Name = "短袖T恤";
            TaoBaoDAL.GetWebshopGoodsCatalog(TaoBaoConverter.WebshopGoodsCatalogToList(storage, new List<ItemCat> { itemCat }));

            DataTable dt = Db.Query("SELECT FCatname FROM IC_WebshopGoodCatalog WHERE FWebshopID=@id AND FCid=@cid", "@id", storage.WebshopID, "@cid", 50000436L);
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
            dictOk.Add(strInsert + "|*|1", new SqlParameter[] { new SqlParameter("@shopID", strOk), new SqlParameter("@logDesc", "a") });
            dictOk.Add(strInsert + "|*|2", new SqlParameter[] { new SqlParameter("@shopID", strOk), new SqlParameter("@logDesc", "b") });
            Dictionary<string, object> dictBad = new Dictionary<string, object>();
            dictBad.Add(strInsert + "|*|1", new SqlParameter[] { new SqlParameter("@shopID", strRolledBack), new SqlParameter("@logDesc", "a") });
            dictBad.Add("INSERT INTO IC_NoSuchTable (FID) VALUES (1)|*|2", new SqlParameter[0]);

            Assert.Equal(1, MidData.ExecuteSql(dictOk));
            Assert.Equal(0, MidData.ExecuteSql(dictBad));
            Assert.Equal(2, Db.Query("SELECT FID FROM IC_SynchLog WHERE FWebshopID=@id", "@id", strOk).Rows.Count);
            Assert.Empty(Db.Query("SELECT FID FROM IC_SynchLog WHERE FWebshopID=@id", "@id", strRolledBack).Rows);
        }
    }
}
