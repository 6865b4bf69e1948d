/*
 * Row type for tn_serviceorder: the SDK ServiceOrder fields plus a key, HandlerStatus, DateTime
 * stamps and a nullable TradeID beside a Trade reference. A trade keeps these in a collection of
 * their own, apart from its orders.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_serviceorder 表
    /// </summary>
    public class ServiceOrder
    {
        public int ServiceOrderID { get; set; }
        public int? TradeID { get; set; }
        public string BuyerNick { get; set; }
        public long ItemOid { get; set; }
        public long Num { get; set; }
        public long Oid { get; set; }
        /// <summary>
        /// Payment, Price and TotalFee are kept as strings, as in the SDK model.
        /// </summary>
        public string Payment { get; set; }
        public string PicPath { get; set; }
        public string Price { get; set; }
        public long RefundId { get; set; }
        public string SellerNick { get; set; }
        public string ServiceDetailUrl { get; set; }
        public long ServiceId { get; set; }
        public string Title { get; set; }
        public string TotalFee { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Trade Trade { get; set; }
    }
}
