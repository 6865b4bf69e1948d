/*
 * Entity for tn_foodsecurity in which every descriptive field, dates and period included, is a
 * plain string, so this type does no parsing or range checks; only the ID, HandlerStatus and the
 * two timestamps are not strings.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_foodsecurity 表
    /// </summary>
    public class FoodSecurity
    {
        public int FoodSecurityID { get; set; }
        public string Contact { get; set; }
        public string DesignCode { get; set; }
        public string Factory { get; set; }
        public string FactorySite { get; set; }
        public string FoodAdditive { get; set; }
        public string Mix { get; set; }
        public string Period { get; set; }
        public string PlanStorage { get; set; }
        public string PrdLicenseNo { get; set; }
        /// <summary>
        /// Start and end values are separate strings, so nothing here ensures that a start comes
        /// before its end.
        /// </summary>
        public string ProductDateEnd { get; set; }
        public string ProductDateStart { get; set; }
        public string StockDateEnd { get; set; }
        public string StockDateStart { get; set; }
        public string Supplier { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
