/*
 * Entity for tn_localitylife; the two refund ratios are long integers, so they hold whole numbers
 * only, and Expirydate is a string with no date checks.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_localitylife 表
    /// </summary>
    public class LocalityLife
    {
        public int LocalityLifeID { get; set; }
        public string ChooseLogis { get; set; }
        public string Expirydate { get; set; }
        public string Merchant { get; set; }
        public string NetworkId { get; set; }
        public long OnsaleAutoRefundRatio { get; set; }
        public long RefundRatio { get; set; }
        public string Verification { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
