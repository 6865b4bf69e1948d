/*
 * Row type for tn_sku: an SDK Sku's fields plus a key, HandlerStatus, DateTime stamps and a
 * nullable ItemID beside an Item reference.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_sku 表
    /// </summary>
    public class Sku
    {
        public int SkuID { get; set; }
        public int? ItemID { get; set; }
        public string Created { get; set; }
        public string Iid { get; set; }
        public string Modified { get; set; }
        /// <summary>
        /// Holds the value the SDK Sku calls SkuId; that name would differ from the SkuID key above
        /// only in letter case.
        /// </summary>
        public long NSkuId { get; set; }
        public long NumIid { get; set; }
        public string OuterId { get; set; }
        public string Price { get; set; }
        public string Properties { get; set; }
        public string PropertiesName { get; set; }
        public long Quantity { get; set; }
        public string Status { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public Item Item { get; set; }
    }
}
