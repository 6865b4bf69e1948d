/*
 * Defines two nested enums: one sorts failures into connection, login and download kinds, and one
 * lists trade states from awaiting payment to closed.
 */
namespace TaoBao.Model
{
    public class Message
    {
        public enum ErrorType
        {
            HttpConnectionError,
            LoginTOPError,
            DownloadError
        }

        /// <summary>
        /// No member has an explicit value, so each number is its position: WAIT_BUYER_PAY is 0 and
        /// TRADE_CLOSED_BY_TAOBAO is 5, and reordering the members changes any stored integer form.
        /// </summary>
        public enum StatusType
        {
            WAIT_BUYER_PAY, //(等待买家付款)
            WAIT_SELLER_SEND_GOODS,  //(等待卖家发货,即:买家已付款)
            WAIT_BUYER_CONFIRM_GOODS, //(等待买家确认收货,即:卖家已发货)
            TRADE_BUYER_SIGNED,  //(买家已签收,货到付款专用)
            TRADE_FINISHED, //(交易成功)
            TRADE_CLOSED_BY_TAOBAO  //(交易关闭)
        }


    }
}
