/*
 * Seeds the tables for one shop, then runs the stock push and reads the item's count back through
 * the shop gateway. The seeded rows are the shop-to-storage row, one listed good, the good's
 * material link, the material record, and available-inventory rows in two warehouses.
 * TaoBaoDAL.GetStorageInstance loads the shop from those rows, UpdateStock pushes from it, and
 * TaoBaoConverter queries the gateway with the same storage. Of the 17 units in the mapped
 * warehouse and 99 in warehouse "01", only the 17 may reach the item's num.
 */
using System.Data.SqlClient;
using KingDee.K3Common;
using TaoBao.Model;
using Top.Api.Request;
using UpdateERPToWebShop;
using Xunit;

namespace SynchDataSrv.Tests
{
    // 网店 UST01 = 网关店铺 2，商品 20002002 对应自己的物料和仓库
    public class UpdateStockTests
    {
        const string Props = "ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=test;Data Source=127.0.0.1,14330;Initial Catalog=K3Test};UserName=manager;AcctName=K3Test";
        const string Conn = "Data Source=127.0.0.1,14330;Initial Catalog=K3Test;User ID=sa;Password=test";
        const string Shop = "UST01", Stock = "UST", Material = "UST-MG";
        const long NumIID = 20002002;
        const int ItemID = 93001;

        [Fact]
        public void PushesTheAvailableStockOfTheShopsStorage()
        {
            // Sets the global connection string ahead of every seeding step and every data-layer
            // and converter call below.
            TaoBaoConverter.SetGlobalConnectString(Props);
            // Each seed deletes before it inserts, so a rerun starts from the same rows. The shop
            // row gets FUnUsed=0 and reuses the shop ID as its display name.
            Exec("DELETE FROM IC_WebshopToStorage WHERE FWebshopID=@p0", Shop);
            Exec("INSERT INTO IC_WebshopToStorage(FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey,FUnUsed) VALUES(@p0,@p1,@p1,'taobao',@p2,@p3,@p4,0)",
                Stock, Shop, "87654321", "test-secret-2", "test-session-2");
            Exec("DELETE FROM IC_WebshopGoods WHERE FWebshopID=@p0", Shop);
            Exec("INSERT INTO IC_WebshopGoods(FNumIID,FWebshopID) VALUES(@p0,@p1)", NumIID, Shop);
            // SKU rows for the good are only removed, never added, so the good has no SKUs during
            // this test.
            Exec("DELETE FROM IC_Sku WHERE FNumIID=@p0", NumIID);
            Exec("DELETE FROM IC_GoodsToMateriel WHERE FWebshopID=@p0", Shop);
            Exec("INSERT INTO IC_GoodsToMateriel(FMaterielCode,FNumIID,FWebshopID,FUnit,FUnitID) VALUES(@p0,@p1,@p2,@p3,1)", Material, NumIID, Shop, "件");
            Exec("DELETE FROM t_ICItem WHERE FItemID=@p0", ItemID);
            // The material's FNumber must equal the FMaterielCode linked above, and its FItemID
            // must match the inventory rows below.
            Exec("INSERT INTO t_ICItem(FItemID,FNumber,FAuxClassID,FUnitID) VALUES(@p0,@p1,0,1)", ItemID, Material);
            Exec("DELETE FROM v_WDAvailableInventory WHERE FItemID=@p0", ItemID);
            // The two inventory rows differ only in FStorage and FBaseCount. Swapping the counts
            // would make the expected num 99.
            Exec("INSERT INTO v_WDAvailableInventory(FItemID,FUnitID,FStoreUnitID,FStorage,FBaseCount,FAuxPropID) VALUES(@p0,1,1,@p1,@p2,0),(@p0,1,1,@p3,@p4,0)",
                ItemID, Stock, 17m, "01", 99m);   // 别的仓库的库存不算
            WebshopToStorage storage = TaoBaoDAL.GetStorageInstance(Shop);

            new UpdateStock().UpdateAvailableStockToWebshop(storage, true);

            ItemGetRequest req = new ItemGetRequest();
            req.Fields = "num";
            req.NumIid = NumIID;
            // Asks only for the num field of the pushed item and uses the shop's own session key.
            Assert.Equal(17L, TaoBaoConverter.GetInstance(storage).Execute(req, storage.SessionKey).Item.Num);
        }

        static void Exec(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(Conn))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
