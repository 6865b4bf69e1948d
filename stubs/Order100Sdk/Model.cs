// Stand-in for the Order100 SDK's model classes (Kingdee.Order100.SDK.Model), written from the
// members the sync service reads; filled from the JSON answers of the Order100 service (snake_case keys).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Kingdee.Order100.SDK.Model
{
    public class DeliveryTime
    {
        [JsonProperty("delivery_time")]
        public string DeliveryTime_ { get; set; }
        public string DeliveryTimeType { get; set; }
        public string NeedDeliveryTime { get; set; }
    }

    public class DescModuleInfo
    {
        public string AnchorModuleIds { get; set; }
        public string Type { get; set; }
    }

    public class FoodSecurity
    {
        public string Contact { get; set; }
        public string DesignCode { get; set; }
        public string Factory { get; set; }
        public string FactorySite { get; set; }
        public string FoodAdditive { get; set; }
        public string Mix { get; set; }
        public string Period { get; set; }
        public string PlanStorage { get; set; }
        public string PrdLicenseNo { get; set; }
        public string ProductDateEnd { get; set; }
        public string ProductDateStart { get; set; }
        public string StockDateEnd { get; set; }
        public string StockDateStart { get; set; }
        public string Supplier { get; set; }
    }

    public class Item
    {
        public long AfterSaleId { get; set; }
        public string ApproveStatus { get; set; }
        public long AuctionPoint { get; set; }
        public string AutoFill { get; set; }
        public string ChangeProp { get; set; }
        public long Cid { get; set; }
        public long CodPostageId { get; set; }
        public string Created { get; set; }
        public string DelistTime { get; set; }
        public string Desc { get; set; }
        public string DescModules { get; set; }
        public string DetailUrl { get; set; }
        public string EmsFee { get; set; }
        public string ExpressFee { get; set; }
        public string Features { get; set; }
        public string FreightPayer { get; set; }
        public string GlobalStockType { get; set; }
        public bool HasDiscount { get; set; }
        public bool HasInvoice { get; set; }
        public bool HasShowcase { get; set; }
        public bool HasWarranty { get; set; }
        public string Increment { get; set; }
        public long InnerShopAuctionTemplateId { get; set; }
        public string InputPids { get; set; }
        public string InputStr { get; set; }
        public bool Is3D { get; set; }
        public bool IsEx { get; set; }
        public long IsFenxiao { get; set; }
        public bool IsLightningConsignment { get; set; }
        public bool IsPrepay { get; set; }
        public bool IsTaobao { get; set; }
        public bool IsTiming { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsXinpin { get; set; }
        public string ItemSize { get; set; }
        public string ItemWeight { get; set; }
        public string ListTime { get; set; }
        public string Modified { get; set; }
        public string Nick { get; set; }
        public long Num { get; set; }
        public long NumIid { get; set; }
        public bool OneStation { get; set; }
        public string OuterId { get; set; }
        public long OuterShopAuctionTemplateId { get; set; }
        public string PicUrl { get; set; }
        public long PostageId { get; set; }
        public string PostFee { get; set; }
        public string Price { get; set; }
        public long ProductId { get; set; }
        public string PromotedService { get; set; }
        public string PropertyAlias { get; set; }
        public string Props { get; set; }
        public string PropsName { get; set; }
        public long Score { get; set; }
        public string SecondKill { get; set; }
        public string SellerCids { get; set; }
        public string SellPoint { get; set; }
        public bool SellPromise { get; set; }
        public string StuffStatus { get; set; }
        public long SubStock { get; set; }
        public string TemplateId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public long ValidThru { get; set; }
        public bool Violation { get; set; }
        public string WapDesc { get; set; }
        public string WapDetailUrl { get; set; }
        public long WithHoldQuantity { get; set; }
        public bool WwStatus { get; set; }
        public DeliveryTime DeliveryTime { get; set; }
        public DescModuleInfo DescModuleInfo { get; set; }
        public FoodSecurity FoodSecurity { get; set; }
        public LocalityLife LocalityLife { get; set; }
        public Location Location { get; set; }
        public PaimaiInfo PaimaiInfo { get; set; }
        public List<ItemImg> ItemImgs { get; set; } = new List<ItemImg>();
        public List<PropImg> PropImgs { get; set; } = new List<PropImg>();
        public List<Sku> Skus { get; set; } = new List<Sku>();
        public List<Video> Videos { get; set; } = new List<Video>();
    }

    public class ItemImg
    {
        public string Created { get; set; }
        public long Id { get; set; }
        public long Position { get; set; }
        public string Url { get; set; }
    }

    public class LocalityLife
    {
        public string ChooseLogis { get; set; }
        public string Expirydate { get; set; }
        public string Merchant { get; set; }
        public string NetworkId { get; set; }
        public long OnsaleAutoRefundRatio { get; set; }
        public long RefundRatio { get; set; }
        public string Verification { get; set; }
    }

    public class Location
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string District { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    public class NetShop
    {
        public string fguid { get; set; }
        public int fid { get; set; }
        public string fnick { get; set; }
        public string fremark { get; set; }
        public string fshopName { get; set; }
        public string fshopTypeName { get; set; }
        public string ftypenamezhcn { get; set; }
        public int fuserID { get; set; }
    }

    public class Order
    {
        public string AdjustFee { get; set; }
        public string BuyerNick { get; set; }
        public bool BuyerRate { get; set; }
        public long Cid { get; set; }
        public string DiscountFee { get; set; }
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
    }

    public class PaimaiInfo
    {
        public long Deposit { get; set; }
        public long Interval { get; set; }
        public long Mode { get; set; }
        public string Reserve { get; set; }
        public long ValidHour { get; set; }
        public long ValidMinute { get; set; }
    }

    public class PromotionDetail
    {
        public string DiscountFee { get; set; }
        public string GiftItemId { get; set; }
        public string GiftItemName { get; set; }
        public string GiftItemNum { get; set; }
        public long Id { get; set; }
        public string PromotionDesc { get; set; }
        public string PromotionId { get; set; }
        public string PromotionName { get; set; }
    }

    public class PropImg
    {
        public string Created { get; set; }
        public long Id { get; set; }
        public long Position { get; set; }
        public string Properties { get; set; }
        public string Url { get; set; }
    }

    public class ServiceOrder
    {
        public string BuyerNick { get; set; }
        public long ItemOid { get; set; }
        public long Num { get; set; }
        public long Oid { get; set; }
        public string Payment { get; set; }
        public string PicPath { get; set; }
        public string Price { get; set; }
        public long RefundId { get; set; }
        public string SellerNick { get; set; }
        public string ServiceDetailUrl { get; set; }
        public long ServiceId { get; set; }
        public string Title { get; set; }
        public string TotalFee { get; set; }
    }

    public class Sku
    {
        public string Created { get; set; }
        public string Iid { get; set; }
        public string Modified { get; set; }
        public long SkuId { get; set; }
        public long NumIid { get; set; }
        public string OuterId { get; set; }
        public string Price { get; set; }
        public string Properties { get; set; }
        public string PropertiesName { get; set; }
        public long Quantity { get; set; }
        public string Status { get; set; }
    }

    public class Trade
    {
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
        public List<Order> Orders { get; set; } = new List<Order>();
        public List<PromotionDetail> PromotionDetails { get; set; } = new List<PromotionDetail>();
        public List<ServiceOrder> ServiceOrders { get; set; } = new List<ServiceOrder>();
    }

    public class Video
    {
        public string Created { get; set; }
        public long Id { get; set; }
        public string Iid { get; set; }
        public string Modified { get; set; }
        public long NumIid { get; set; }
        public long VideoId { get; set; }
        public string Url { get; set; }
    }
}
