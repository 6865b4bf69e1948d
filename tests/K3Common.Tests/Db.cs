/*
 * Shared helper for the K3Common tests. Connect sets the library's global connection from a props
 * string, and Query runs parameterised SQL on its own SqlClient connection to the same database
 * and returns the result as a DataTable.
 */
using System.Data;
using System.Data.SqlClient;
using KingDee.K3Common;

namespace K3Common.Tests
{
    // 测试用：按程序的方式设置连接（SQL 替身 127.0.0.1,14330），并用带参数的 SQL 准备、读取数据
    internal static class Db
    {
        /// <summary>
        /// Both constants describe the same database: PropsString uses the props format the library
        /// parses, and ConnectString is the SqlClient form that Query uses directly.
        /// </summary>
        internal const string PropsString = "ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=x;Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST};AcctName=AIS_TEST";
        private const string ConnectString = "Data Source=127.0.0.1,14330;Initial Catalog=AIS_TEST;User ID=sa;Password=x";

        internal static void Connect()
        {
            TaoBaoConverter.SetGlobalConnectString(PropsString);
        }

        internal static DataTable Query(string strSql, params object[] nameValues)
        {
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
    }
}
