/*
 * Checks InterOp's string-returning entry points, where an empty string means success and any
 * other value is the message shown. TestConnect and GetExpressTraceInfo receive the keys directly.
 * UpdateWebOrderStatus takes a shop ID, so those tests seed the shop row with Db.Shop first. The
 * online-send test chains a send with a trace lookup to see the new tracking number recorded.
 */
using InterOpFromVB;
using Xunit;

namespace WebShop.Tests
{
    public class InterOpTests
    {
        private readonly InterOp m_interOp = new InterOp();

        public InterOpTests()
        {
            // The constructor runs before every test, because xUnit builds a fresh instance each
            // time.
            Db.Query("SELECT 1");   // 出错时写日志要用连接
        }

        [Fact]
        public void TestConnect_GoodKeysGiveEmpty()
        {
            Assert.Equal("", m_interOp.TestConnect("店铺1", "12345678", "test-secret-1", "test-session-1"));
        }

        [Fact]
        public void TestConnect_WrongSessionGivesCheckMessage()
        {
            Assert.Equal("身份校验异常!请检查AppKey，AppSecret是否正确，SessionKey是否失效",
                m_interOp.TestConnect("店铺1", "12345678", "test-secret-1", "wrong-session"));
        }

        [Fact]
        public void TestConnect_EmptySessionKey()
        {
            Assert.Equal("店铺1的SessionKey不能为空，无法调用淘宝API taobao.user.seller.get",
                m_interOp.TestConnect("店铺1", "12345678", "test-secret-1", ""));
        }

        [Fact]
        public void GetExpressTraceInfo_ShippedTradeListsTraceSteps()
        {
            // Matches exact text, including the 【】 labels and \r\n line ends, so any change to the
            // report layout breaks these Contains checks.
            string strResult = m_interOp.GetExpressTraceInfo("店铺1", "12345678", "test-secret-1", "test-session-1", "40001003", "test-shop-1");

            Assert.Contains("【网上订单号】40001003\r\n【物流公司】申通E物流\r\n【物流单号】268000000001\r\n【订单状态】在途中\r\n", strResult);
            Assert.Contains("  2024-03-03 21:30:00  杭州转运中心已发出\r\n", strResult);
        }

        [Fact]
        public void GetExpressTraceInfo_TradeWithoutTrace()
        {
            Assert.Equal("【网上订单号】:40001002 对应的订单无流转信息",
                m_interOp.GetExpressTraceInfo("店铺1", "12345678", "test-secret-1", "test-session-1", "40001002", "test-shop-1"));
        }

        [Fact]
        public void StartSyncFromVB_NotRunning()
        {
            // Passes only while no sync service is running where the tests execute.
            Assert.Equal("淘宝数据同步服务没有启用！", m_interOp.StartSyncFromVB());
        }

        [Fact]
        public void UpdateWebOrderStatus_NoCompanyCodeSendsDummy()
        {
            Db.Shop("WS-SEND1", 1);

            // Empty company code and tracking number still have to succeed, returning an empty
            // string.
            Assert.Equal("", m_interOp.UpdateWebOrderStatus("WS-SEND1", "40001005", "", ""));
        }

        [Fact]
        public void UpdateWebOrderStatus_CompanyAndNumberSendOnline()
        {
            Db.Shop("WS-SEND2", 2);

            Assert.Equal("", m_interOp.UpdateWebOrderStatus("WS-SEND2", "40002001", "STO", "268000000099"));
            Assert.Contains("【物流单号】268000000099", m_interOp.GetExpressTraceInfo("WS-SEND2", "87654321", "test-secret-2", "test-session-2", "40002001", "test-shop-2"));
        }

        [Fact]
        public void UpdateWebOrderStatus_RefusedSendReturnsSubMsg()
        {
            Db.Shop("WS-SEND1", 1);

            // Trade 40001004 is already finished, so the send is refused and its reason comes back
            // as the return value.
            Assert.Equal("当前交易状态不能发货:TRADE_FINISHED", m_interOp.UpdateWebOrderStatus("WS-SEND1", "40001004", "STO", "268000000098"));
        }
    }
}
