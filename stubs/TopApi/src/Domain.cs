// 替身：淘宝开放平台 SDK 的领域类型（Top.Api.Domain），只含本项目和 TaoBaoConverter 用到的成员。
// 属性名是应答 XML 元素名的 Pascal 写法（num_iid -> NumIid），由 DefaultTopClient 按名填入。
// Sku、PropValue 经 Parser.ConvertToParams 按全部公共属性转成 SQL 参数，不要给它们加属性。
using System;

namespace Top.Api.Domain
{
    /// <summary>商品（items.onsale.get、item.get、item.quantity.update）</summary>
    public class Item
    {
        public string DetailUrl { get; set; }
        public long NumIid { get; set; }
        public string Title { get; set; }
        public string Nick { get; set; }
        public string Type { get; set; }
        public string PropsName { get; set; }
        public string PromotedService { get; set; }
        public long Cid { get; set; }
        public string SellerCids { get; set; }
        public string Props { get; set; }
        public string InputPids { get; set; }
        public string InputStr { get; set; }
        public string Desc { get; set; }
        public long Num { get; set; }
        public long ValidThru { get; set; }
        /// <summary>
        /// ListTime, DelistTime, Modified and Created are DateTime? in this stub, whereas the
        /// public Taobao SDK declares these Item times as strings; Sku below keeps its times as
        /// strings.
        /// </summary>
        public DateTime? ListTime { get; set; }
        public DateTime? DelistTime { get; set; }
        public string StuffStatus { get; set; }
        /// <summary>
        /// Price, PostFee, ExpressFee and EmsFee are double in this stub, whereas the public Taobao
        /// SDK declares these Item amounts as strings.
        /// </summary>
        public double Price { get; set; }
        public double PostFee { get; set; }
        public double ExpressFee { get; set; }
        public double EmsFee { get; set; }
        public bool HasDiscount { get; set; }
        public string FreightPayer { get; set; }
        public bool HasInvoice { get; set; }
        public bool HasWarranty { get; set; }
        public bool HasShowcase { get; set; }
        public DateTime? Modified { get; set; }
        public string Increment { get; set; }
        public string ApproveStatus { get; set; }
        public long PostageId { get; set; }
        public long ProductId { get; set; }
        public long AuctionPoint { get; set; }
        public string PropertyAlias { get; set; }
        public string OuterId { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsTaobao { get; set; }
        public bool IsEx { get; set; }
        public bool IsTiming { get; set; }
        public bool Is3D { get; set; }
        public int Score { get; set; }
        public int Volume { get; set; }
        public bool OneStation { get; set; }
        public string SecondKill { get; set; }
        public string AutoFill { get; set; }
        public bool Violation { get; set; }
        public DateTime? Created { get; set; }
        public bool IsPrepay { get; set; }
        public string WapDesc { get; set; }
        public string WapDetailUrl { get; set; }
        public long CodPostageId { get; set; }
        public bool SellPromise { get; set; }
    }

    /// <summary>标准类目（itemcats.get）</summary>
    public class ItemCat
    {
        public long Cid { get; set; }
        public string Name { get; set; }
    }

    /// <summary>店铺类目（shopcats.list.get）</summary>
    public class ShopCat
    {
        public long Cid { get; set; }
        public long ParentCid { get; set; }
        public string Name { get; set; }
        public bool IsParent { get; set; }
    }

    /// <summary>SKU（item.skus.get）；Properties 形如 pid:vid;pid:vid</summary>
    public class Sku
    {
        public long SkuId { get; set; }
        public long NumIid { get; set; }
        public string Properties { get; set; }
        public long Quantity { get; set; }
        public string Price { get; set; }
        public string OuterId { get; set; }
        public string Created { get; set; }
        public string Modified { get; set; }
        public string Status { get; set; }
    }

    /// <summary>属性值（itempropvalues.get）</summary>
    public class PropValue
    {
        public long Cid { get; set; }
        public long Pid { get; set; }
        public string PropName { get; set; }
        public long Vid { get; set; }
        public string Name { get; set; }
        public string NameAlias { get; set; }
        public bool IsParent { get; set; }
        public string Status { get; set; }
        public long SortOrder { get; set; }
    }
}
