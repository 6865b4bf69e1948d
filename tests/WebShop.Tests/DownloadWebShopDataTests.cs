/*
 * Exercises DownloadWebShopData against the shared database and the shop gateway. Each test resets
 * its shop with Db.Shop, clears or seeds the rows it will check, calls one download method, and
 * then queries the result tables. Expected titles, IDs and counts are the gateway's data for
 * sample shops 1 to 3. Every test uses its own shop ID and deletes its rows first, so results
 * don't depend on test order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TaoBao.Model;
using Xunit;

namespace WebShop.Tests
{
    public class DownloadWebShopDataTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so no state carries between tests
        /// through this field.
        /// </summary>
        private readonly DownloadWebShopData.DownloadWebShopData m_download = new DownloadWebShopData.DownloadWebShopData();

        [Fact]
        public void GetWebShopToStorage_Mode2OnlyShopsInUse_Mode1All()
        {
            Db.Shop("WS-USED", 1);
            Db.Shop("WS-UNUSED", 2);
            // FUnUsed=1 marks this shop as not in use, which is what mode 2 must filter out and
            // mode 1 must still return.
            Db.Query("UPDATE IC_WebshopToStorage SET FUnUsed=1 WHERE FWebshopID=@id", "@id", "WS-UNUSED");

            List<WebshopToStorage> lstInUse = m_download.GetWebShopToStorage(2);
            List<string> lstAll = m_download.GetWebShopToStorage(1).Select(s => s.WebshopID).ToList();

            // Single also fails if the shop appears twice, and checks that login name, secret and
            // session map onto LoginName, Password and SessionKey.
            WebshopToStorage used = lstInUse.Single(s => s.WebshopID == "WS-USED");
            Assert.Equal("12345678", used.LoginName);
            Assert.Equal("test-secret-1", used.Password);
            Assert.Equal("test-session-1", used.SessionKey);
            Assert.DoesNotContain(lstInUse, s => s.WebshopID == "WS-UNUSED");
            Assert.Contains("WS-UNUSED", lstAll);
        }

        [Fact]
        public void UpdateOnlyGoodsInfoToERP_SavesOnSaleGoodsAndHidesTheRest()
        {
            WebshopToStorage storage = Db.Shop("WS-GOODS", 1);
            Db.Query("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@id", "@id", "WS-GOODS");
            // Seeds good 10001003 as displayed. It is not among the on-sale goods, so the download
            // must flip its FIsDisplay to 0.
            Db.Query("INSERT INTO IC_WebshopGoods(FNumIID,FCID2,FTitle,FWebshopID,FIsDisplay) VALUES(10001003,50012042,'帆布鞋',@id,1)", "@id", "WS-GOODS");

            m_download.UpdateOnlyGoodsInfoToERP(storage);

            // Ordering by FNumIID fixes the row indexes. Rows 0 and 1 are the downloaded goods,
            // and row 2 is the seeded 10001003.
            DataTable dt = Db.Query("SELECT FNumIID,FCID2,FTitle,FOuterID,FIsDisplay FROM IC_WebshopGoods WHERE FWebshopID=@id ORDER BY FNumIID", "@id", "WS-GOODS");
            Assert.Equal(3, dt.Rows.Count);                 // 两件在售商品（每页 1 件，分在 5 次委托调用的前两次）各一行
            Assert.Equal("纯棉圆领T恤", dt.Rows[0]["FTitle"]);
            Assert.Equal("TS-001", dt.Rows[0]["FOuterID"]);   // 商品详情 taobao.item.get
            Assert.Equal("50010850", dt.Rows[1]["FCID2"].ToString());
            Assert.Equal("1", dt.Rows[1]["FIsDisplay"].ToString());
            Assert.Equal("0", dt.Rows[2]["FIsDisplay"].ToString());   // 已下架的商品不再显示
        }

        [Fact]
        public void UpdateGoodsInfoToERP_DownloadsTheSkusOfEveryGood()
        {
            WebshopToStorage storage = Db.Shop("WS-SKUS", 3);
            // Clears the SKUs of goods 30003001 to 30003006, so the count below comes from this
            // run only.
            Db.Query("DELETE FROM IC_Sku WHERE FNumIID BETWEEN 30003001 AND 30003006");

            m_download.UpdateGoodsInfoToERP(storage);

            // 6 件在售商品同属一个类目：SKU 按商品数分页，每件商品的 SKU 都下载
            Assert.Equal(6, Db.Query("SELECT FSkuID FROM IC_Sku WHERE FNumIID BETWEEN 30003001 AND 30003006").Rows.Count);
        }

        [Fact]
        public void UpdateGoodsToERP_DownloadsGoodsOfTheShop()
        {
            WebshopToStorage storage = Db.Shop("WS-GOODS2", 2);
            Db.Query("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@id", "@id", "WS-GOODS2");

            // The session key is passed as its own argument, next to the storage that also carries
            // it.
            m_download.UpdateGoodsToERP(storage, storage.SessionKey);

            DataTable dt = Db.Query("SELECT FNumIID FROM IC_WebshopGoods WHERE FWebshopID=@id ORDER BY FNumIID", "@id", "WS-GOODS2");
            // Compares the whole ordered sequence, so an extra or missing good fails the test.
            Assert.Equal(new[] { "20002001", "20002002" }, dt.Rows.Cast<DataRow>().Select(r => r["FNumIID"].ToString()));
        }

        [Fact]
        public void DownloadProducts_SavesProducts()
        {
            WebshopToStorage storage = Db.Shop("WS-PROD", 1);
            Db.Query("DELETE FROM IC_WebshopProduct WHERE FProductId=60001001");

            m_download.DownloadProducts(storage);

            DataTable dt = Db.Query("SELECT FName,FOuterId,FSaleNum,FWebshopID FROM IC_WebshopProduct WHERE FProductId=60001001");
            Assert.Equal("纯棉圆领T恤", dt.Rows[0]["FName"]);
            Assert.Equal("TS-001", dt.Rows[0]["FOuterId"]);
            Assert.Equal("120", dt.Rows[0]["FSaleNum"].ToString());
            Assert.Equal("WS-PROD", dt.Rows[0]["FWebshopID"]);
        }

        [Fact]
        public void DownloadProducts_RefusedCallSavesNothingAndLogs()
        {
            // A wrong session makes the gateway refuse the call. The test then expects no product
            // rows and one sync-log row carrying the refusal.
            WebshopToStorage storage = Db.Shop("WS-BADSESSION", 1, "wrong-session");
            Db.Query("DELETE FROM IC_WebshopProduct WHERE FWebshopID=@id", "@id", "WS-BADSESSION");
            Db.Query("DELETE FROM IC_SynchLog WHERE FWebshopID=@id", "@id", "WS-BADSESSION");

            m_download.DownloadProducts(storage);

            Assert.Empty(Db.Query("SELECT 1 FROM IC_WebshopProduct WHERE FWebshopID=@id", "@id", "WS-BADSESSION").Rows);
            DataRow log = Db.Query("SELECT FLogTypeCode,FLogDesc FROM IC_SynchLog WHERE FWebshopID=@id", "@id", "WS-BADSESSION").Rows[0];
            // Type code 1 is what this refused download writes to the log.
            Assert.Equal("1", log["FLogTypeCode"].ToString());
            Assert.Equal("SessionKey非法", log["FLogDesc"]);   // 网关 error_response 中的 sub_msg
        }

        [Fact]
        public void DownloadExpress_AddsMissingLogisticsCompaniesOnce()
        {
            WebshopToStorage storage = Db.Shop("WS-EXP", 1);
            Db.Query("DELETE FROM IC_Logistics WHERE FNumber='STO'");

            // Runs twice: the second call must find STO already present and not insert it again,
            // which Assert.Single checks.
            m_download.DownloadExpress(storage);
            m_download.DownloadExpress(storage);

            DataTable dt = Db.Query("SELECT FName,FRegMailNO FROM IC_Logistics WHERE FNumber='STO'");
            Assert.Single(dt.Rows);
            Assert.Equal("申通E物流", dt.Rows[0]["FName"]);
            Assert.Equal("^[0-9]{12}$", dt.Rows[0]["FRegMailNO"]);
        }

    }
}
