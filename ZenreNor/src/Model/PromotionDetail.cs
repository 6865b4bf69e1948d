/*
 * Row type for tn_promotiondetail: the SDK PromotionDetail fields plus a key, HandlerStatus,
 * DateTime stamps and a nullable TradeID beside a Trade reference.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_promotiondetail 表
    /// </summary>
    public class PromotionDetail
    {
        /// <summary>
        /// This is the table's own key; Id below is the promotion detail's long id taken from the
        /// SDK model, a separate number.
        /// </summary>
        public int PromotionDetailID { get; set; }
        public int? TradeID { get; set; }
        public string DiscountFee { get; set; }
        public string GiftItemId { get; set; }
        public string GiftItemName { get; set; }
        public string GiftItemNum { get; set; }
        public long Id { get; set; }
        public string PromotionDesc { get; set; }
        public string PromotionId { get; set; }
        public string PromotionName { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Trade Trade { get; set; }
    }
}
