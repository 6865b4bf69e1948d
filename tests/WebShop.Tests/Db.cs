/*
 * Test helpers over one shared database. Query sets the global connect string on every call, then
 * runs any SQL with named parameters and returns the rows. Shop uses Query to rewrite one shop's
 * storage row and then loads it back through the data layer, so the returned object always
 * reflects the values just written.
 */
using System.Data;
using System.Data.SqlClient;
using KingDee.K3Common;
using TaoBao.Model;

namespace WebShop.Tests
{
    // 测试用：按程序的方式设置连接（SQL 替身 127.0.0.1,14330），用带参数的 SQL 准备、读取数据
    internal static class Db
    {
        internal const string PropsString = "ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=x;Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST};AcctName=AIS_TEST";
        private const string ConnectString = "Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST;User ID=sa;Password=x";

        internal static DataTable Query(string strSql, params object[] nameValues)
        {
            TaoBaoConverter.SetGlobalConnectString(PropsString);
            using (SqlConnection conn = new SqlConnection(ConnectString))
            using (SqlCommand cmd = new SqlCommand(strSql, conn))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                }
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        // 网店与仓库对应：样例网关的店铺 1（AppKey 12345678）、2（87654321）或 3（11223344），会话可换成错误的
        internal static WebshopToStorage Shop(string strWebshopID, int iShop, string strSession = null)
        {
            Query("DELETE FROM IC_WebshopToStorage WHERE FWebshopID=@id", "@id", strWebshopID);
            Query(@"INSERT INTO IC_WebshopToStorage(FStorage,FWebshopID,FWebshopName,FWebshopWebsite,FLoginName,FPwd,FSessionKey,FUnUsed)
                    VALUES(@id,@id,@id,'taobao',@key,@secret,@session,0)",
                "@id", strWebshopID, "@key", new[] { "", "12345678", "87654321", "11223344" }[iShop], "@secret", "test-secret-" + iShop,
                "@session", strSession ?? "test-session-" + iShop);
            return TaoBaoDAL.GetStorageInstance(strWebshopID);
        }
    }
}
