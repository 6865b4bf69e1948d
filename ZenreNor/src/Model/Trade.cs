/*
 * Row type for tn_trade: it repeats every field of the SDK Trade with the same name and type. It
 * adds a TradeID key, HandlerStatus, two DateTime stamps, a NetShop reference and three child
 * collections. Orders, promotion details and service orders each point back to a trade through
 * their own nullable TradeID and Trade reference.
 */
using System;
using System.Collections.Generic;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_trade 表
    /// </summary>
    public class Trade
    {
        /// <summary>
        /// Local int key; the source's own trade number is Tid further down, kept as a string.
        /// </summary>
        public int TradeID { get; set; }
        /// <summary>
        /// Amounts such as AdjustFee, Payment, PostFee and TotalFee are strings, while PointFee and
        /// RealPointFee are long, so money fields need parsing before any sum.
        /// </summary>
        public string AdjustFee { get; set; }
        public long AlipayId { get; set; }
        public string AlipayNo { get; set; }
        public string AlipayUrl { get; set; }
        public string AlipayWarnMsg { get; set; }
        public string AreaId { get; set; }
        public string AvailableConfirmFee { get; set; }
        public string BuyerAlipayNo { get; set; }
        public string BuyerArea { get; set; }
        public string BuyerCodFee { get; set; }
        public string BuyerEmail { get; set; }
        public long BuyerFlag { get; set; }
        public string BuyerMemo { get; set; }
        public string BuyerMessage { get; set; }
        public string BuyerNick { get; set; }
        public long BuyerObtainPointFee { get; set; }
        public bool BuyerRate { get; set; }
        public bool CanRate { get; set; }
        public string CodFee { get; set; }
        public string CodStatus { get; set; }
        public string CommissionFee { get; set; }
        public string ConsignTime { get; set; }
        /// <summary>
        /// Created, Modified, PayTime, ConsignTime and EndTime are the source's times kept as text;
        /// nothing in this class ties them to CreatedDateTime and ModifiedDateTime below.
        /// </summary>
        public string Created { get; set; }
        public string CreditCardFee { get; set; }
        public string DiscountFee { get; set; }
        public string EndTime { get; set; }
        public string ExpressAgencyFee { get; set; }
        public bool HasBuyerMessage { get; set; }
        public bool HasPostFee { get; set; }
        public bool HasYfx { get; set; }
        public string Iid { get; set; }
        public string InvoiceName { get; set; }
        public bool Is3D { get; set; }
        public bool IsBrandSale { get; set; }
        public bool IsForceWlb { get; set; }
        public bool IsLgtype { get; set; }
        public string LgAging { get; set; }
        public string LgAgingType { get; set; }
        public string Modified { get; set; }
        public long Num { get; set; }
        public long NumIid { get; set; }
        public string NutFeature { get; set; }
        public string Payment { get; set; }
        public string PayTime { get; set; }
        public string PicPath { get; set; }
        public long PointFee { get; set; }
        public string PostFee { get; set; }
        public string Price { get; set; }
        public string Promotion { get; set; }
        public long RealPointFee { get; set; }
        public string ReceivedPayment { get; set; }
        public string ReceiverAddress { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverDistrict { get; set; }
        public string ReceiverMobile { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public string ReceiverState { get; set; }
        public string ReceiverZip { get; set; }
        public string SellerAlipayNo { get; set; }
        public string SellerCodFee { get; set; }
        public string SellerEmail { get; set; }
        public long SellerFlag { get; set; }
        public string SellerMemo { get; set; }
        public string SellerMobile { get; set; }
        public string SellerName { get; set; }
        public string SellerNick { get; set; }
        public string SellerPhone { get; set; }
        public bool SellerRate { get; set; }
        public string ShippingType { get; set; }
        public string Snapshot { get; set; }
        public string SnapshotUrl { get; set; }
        public string Status { get; set; }
        public string Tid { get; set; }
        public string TimeoutActionTime { get; set; }
        public string Title { get; set; }
        public string TotalFee { get; set; }
        public string TradeFrom { get; set; }
        public string TradeMemo { get; set; }
        public string Type { get; set; }
        public string YfxFee { get; set; }
        public string YfxId { get; set; }
        /// <summary>
        /// HandlerStatus is an int found on most rows in this model but not in the SDK classes; its
        /// values are not defined in this class.
        /// </summary>
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        /// <summary>
        /// Reference to the shop the trade belongs to; the class has no separate shop key field
        /// beside it.
        /// </summary>
        public NetShop NetShop { get; set; }
        /// <summary>
        /// These collections start as null on a new Trade, whereas the SDK Trade's lists start
        /// empty, so code adding children must create them first.
        /// </summary>
        public ICollection<Order> Orders { get; set; }
        public ICollection<PromotionDetail> PromotionDetails { get; set; }
        public ICollection<ServiceOrder> ServiceOrders { get; set; }
    }
}
