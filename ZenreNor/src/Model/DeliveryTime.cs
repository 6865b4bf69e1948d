/*
 * Entity for tn_deliverytime rows: three short strings capped by DeliveryTimeConfiguration, an int
 * HandlerStatus, and typed creation and modification timestamps.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_deliverytime 表
    /// </summary>
    public class DeliveryTime
    {
        public int DeliveryTimeID { get; set; }
        public string DeliveryTime_ { get; set; }
        public string DeliveryTimeType { get; set; }
        public string NeedDeliveryTime { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
