/*
 * Entity for tn_item holding one shop item: many scalar columns, an int HandlerStatus with typed
 * creation and modification stamps, seven single related records and four collections of images,
 * videos, property images and SKUs. None of the navigation members is virtual, so Entity Framework
 * will not lazy-load them. The collections are not initialized here, so code that adds to ItemImgs
 * or Skus on a new Item must create the collection first.
 */
using System;
using System.Collections.Generic;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_item 表
    /// </summary>
    public class Item
    {
        public int ItemID { get; set; }
        public long AfterSaleId { get; set; }
        public string ApproveStatus { get; set; }
        public long AuctionPoint { get; set; }
        public string AutoFill { get; set; }
        public string ChangeProp { get; set; }
        public long Cid { get; set; }
        public long CodPostageId { get; set; }
        /// <summary>
        /// Created, Modified, ListTime and DelistTime are text, while CreatedDateTime and
        /// ModifiedDateTime below are typed stamps; nothing here links the two sets.
        /// </summary>
        public string Created { get; set; }
        public string DelistTime { get; set; }
        public string Desc { get; set; }
        public string DescModules { get; set; }
        public string DetailUrl { get; set; }
        /// <summary>
        /// Fee and price values here and below (EmsFee, ExpressFee, PostFee, Price) are strings, so
        /// any arithmetic needs parsing first.
        /// </summary>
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
        /// <summary>
        /// IsFenxiao is a long, not a bool like the other Is flags, so it can hold values other
        /// than 0 and 1.
        /// </summary>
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
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        /// <summary>
        /// These single references have no matching ID properties in this class, so their foreign
        /// keys are not exposed as scalar values.
        /// </summary>
        public DeliveryTime DeliveryTime { get; set; }
        public DescModuleInfo DescModuleInfo { get; set; }
        public FoodSecurity FoodSecurity { get; set; }
        public LocalityLife LocalityLife { get; set; }
        public Location Location { get; set; }
        public PaimaiInfo PaimaiInfo { get; set; }
        public NetShop NetShop { get; set; }
        /// <summary>
        /// ItemImg rows point back here through their nullable ItemID and Item members.
        /// </summary>
        public ICollection<ItemImg> ItemImgs { get; set; }
        public ICollection<Video> Videos { get; set; }
        public ICollection<PropImg> PropImgs { get; set; }
        public ICollection<Sku> Skus { get; set; }
    }
}
