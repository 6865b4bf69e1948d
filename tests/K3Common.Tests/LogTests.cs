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
            Assert.Equal(-1, Convert.ToInt32(dt.Rows[0]["FLogTypeCode"]));
        }

        [Fact]
        public void DatabaseUnreachable_OpenThrowsAndWriteReturns()
        {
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

        [Fact]
        public void XmlError_ErrorBody_LogsTranslatedMessageAndReturnsFalse()
        {
            Db.Connect();
            WebshopToStorage storage = new WebshopToStorage();
            storage.WebshopID = "xe-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            bool bOk = TaoBaoConverter.XmlError("<error_response><code>27</code><msg>Invalid session</msg></error_response>", storage);

            Assert.False(bOk);
            DataTable dt = Db.Query("SELECT FLogTypeCode,FLogDesc FROM IC_SynchLog WHERE FWebshopID=@id", "@id", storage.WebshopID);
            Assert.Single(dt.Rows);
            Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["FLogTypeCode"]));
            Assert.StartsWith("无效的SessionKey参数", dt.Rows[0]["FLogDesc"].ToString());
        }

        [Fact]
        public void XmlError_GoodBody_ReturnsTrue()
        {
            Assert.True(TaoBaoConverter.XmlError("<user_seller_get_response><user><nick>test-shop-1</nick></user></user_seller_get_response>", new WebshopToStorage()));
        }
    }
}
