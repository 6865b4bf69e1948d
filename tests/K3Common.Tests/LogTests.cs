/*
 * Checks that Log.Write stores its text as a row in IC_SynchLog and returns without recursing when
 * the database cannot be reached.
 */
using System;
using System.Data;
using KingDee.K3Common;
using KingDee.K3MidData;
using TaoBao.Model;
using Xunit;

namespace K3Common.Tests
{
    public class LogTests
    {
        [Fact]
        public void Write_PutsRowInSynchLog()
        {
            Db.Connect();
            string strText = "log-" + Guid.NewGuid();

            Log.Write(strText);

            DataTable dt = Db.Query("SELECT FLogTypeCode FROM IC_SynchLog WHERE FLogDesc=@logDesc", "@logDesc", strText);
            Assert.Single(dt.Rows);
            // A plain Write is stored with FLogTypeCode -1.
            Assert.Equal(-1, Convert.ToInt32(dt.Rows[0]["FLogTypeCode"]));
        }

        [Fact]
        public void DatabaseUnreachable_OpenThrowsAndWriteReturns()
        {
            // Port 1 makes every connection fail so that MidData.Open throws. The finally block
            // restores the working connection for later tests.
            TaoBaoConverter.SetGlobalConnectString("ConnectString={Provider=SQLOLEDB.1;User ID=sa;Password=x;Data Source=127.0.0.1,1;Initial Catalog=AIS_TEST};AcctName=AIS_TEST");
            try
            {
                Assert.ThrowsAny<Exception>(() => MidData.Open());
                Log.Write("unreachable");   // 不得 Log.Write -> InsertSynchLogIntoERP -> Log.Write 无限递归
            }
            finally
            {
                Db.Connect();
            }
        }
    }
}
