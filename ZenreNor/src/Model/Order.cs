/*
 * Row type for tn_order: it repeats every SDK Order field with the same name and type. It adds an
 * OrderID key, a nullable TradeID, a Trade reference, HandlerStatus and two DateTime stamps.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_order 表
    /// </summary>
    public class Order
    {
        public int OrderID { get; set; }
        /// <summary>
        /// Nullable, so an order row can be stored with no trade set; it sits beside the Trade
        /// reference at the end of the class.
        /// </summary>
        public int? TradeID { get; set; }
        /// <summary>
        /// Money amounts such as AdjustFee, Payment, Price and TotalFee stay strings, so summing or
        /// comparing them needs parsing first.
        /// </summary>
        public string AdjustFee { get; set; }
        public string BuyerNick { get; set; }
        public bool BuyerRate { get; set; }
        public long Cid { get; set; }
        public string DiscountFee { get; set; }
        /// <summary>
        /// EndTime and Modified are the source's own times kept as text; CreatedDateTime and
        /// ModifiedDateTime below are separate DateTime values.
        /// </summary>
        public string EndTime { get; set; }
        public string Iid { get; set; }
        public bool IsOversold { get; set; }
        public bool IsServiceOrder { get; set; }
        public long ItemMealId { get; set; }
        public string ItemMealName { get; set; }
        public string Modified { get; set; }
        public long Num { get; set; }
        public long NumIid { get; set; }
        public long Oid { get; set; }
        public string OrderFrom { get; set; }
        public string OuterIid { get; set; }
        public string OuterSkuId { get; set; }
        public string Payment { get; set; }
        public string PicPath { get; set; }
        public string Price { get; set; }
        public long RefundId { get; set; }
        public string RefundStatus { get; set; }
        public string SellerNick { get; set; }
        public bool SellerRate { get; set; }
        public string SellerType { get; set; }
        public string SkuId { get; set; }
        public string SkuPropertiesName { get; set; }
        public string Snapshot { get; set; }
        public string SnapshotUrl { get; set; }
        public string Status { get; set; }
        public string TimeoutActionTime { get; set; }
        public string Title { get; set; }
        public string TotalFee { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Trade Trade { get; set; }
    }
}
