/*
 * Holds one shop item listing: identity and title, category and seller-category links, attribute
 * strings, description, quantity and listing times, price and fee amounts, many yes/no flags, and
 * a local WebshopID. Every member is a private field behind an unchecked get/set property, and the
 * class keeps no link between members, so encoded strings such as Props are stored and returned
 * without being parsed. Unlike Trade, most value fields are not nullable: counts, ids, money and
 * flags start at 0 or false, and only ListTime, DelistTime, ModifiedTime and CreatedTime can be
 * null.
 */
using System;

namespace TaoBao.Model
{
    public class WebshopGoods
    {
      
        /// <summary>
        /// Id
        /// </summary>
        private int id;
        /// <summary>
        /// 商品详情url
        /// </summary>
        private String detailURL;
        /// <summary>
        /// 商品数字id
        /// </summary>
        private long numiid;
        /// <summary>
        /// 商品标题
        /// </summary>
        private String title;
        /// <summary>
        /// 卖家昵称，非主账号通过taobao.sellercats.list.get获取到的时候，nick不需要填
        /// </summary>
        private String nick;
        /// <summary>
        /// 商品类型 fixed一口价。auction拍卖。
        /// </summary>
        private String type;
        /// <summary>
        /// 属性名称，格式为：pid:pname;pid:pname。
        /// </summary>
        private String propsName;
        /// <summary>
        /// 增值服务。
        /// </summary>
        private String promotedService;
        /// <summary>
        /// 商品所属的自定义类目。商家可以通过taobao.sellercats.list.get取到。
        /// </summary>
        private long cID2;
        /// <summary>
        /// 商品所属的店铺类目列表，具体一些优化手段需要开放店铺类目给用户选择。
        /// </summary>
        private String sellerCIDs;
        /// <summary>
        /// 商品属性列表，格式:pid1:vid1;pid2:vid2，如: 1627207:3232483;1630696:3284570，线下商品的属性查询参考类目属性接口。用来做匹配的属性和属性值，比如颜色、产地等，最多20组属性，详见：获取类目属性说明。属性和属性名的valueType 为&apos;input&apos;时，不传或者无效；当有颜色属性（1627207）时必须传入有意义的属性值，当1627207为无意义的值时会报错：error_code:27，sub_code:isv.item-colors-invalid
        /// </summary>
        private String props;
        /// <summary>
        /// 属性值为用户自行输入时，用户输入的值所对应的属性id，有多个时用逗号分隔，如：20000,122216431
        /// </summary>
        private String inputPIDs;
        /// <summary>
        /// 属性值为用户自行输入时，该参数是用来，与输入pid对应用的，传入用户输入的值，有多个时用逗号分隔，如：青花,古瓷
        /// </summary>
        private String inputStr;
        /// <summary>
        /// 宝贝描述
        /// </summary>
        private String desc;
        /// <summary>
        /// 宝贝数量
        /// </summary>
        private long num;
        /// <summary>
        /// 有效期，格式五位数：days。
        /// </summary>
        private long validthru;
        /// <summary>
        /// 开始时间，格式为：yyyy-MM-dd HH:mm:ss。如果说上架时间是2010-06-18 10:52:00，那么过滤接口返回的就是2010-06-18 10:01:00。商家在获取已修改过的宝贝的时候，需要考虑到这种情况，否则将可能漏掉1分钟以内的数据。
        /// </summary>
        private Nullable<DateTime> listTime;
        /// <summary>
        /// 下架时间。
        /// </summary>
        private Nullable<DateTime> delistTime;
        /// <summary>
        /// 商品新旧程度 new全新 second二手。
        /// </summary>
        private String stuffStatus;
        /// <summary>
        /// 宝贝价格
        /// </summary>
        private double price;
        /// <summary>
        /// 包邮价。
        /// </summary>
        private double postFee;
        /// <summary>
        /// 快递费用。
        /// </summary>
        private double expressFee;
        /// <summary>
        /// EMS费用。
        /// </summary>
        private double emsFee;
        /// <summary>
        /// 宝贝是否有折扣 true有折扣，false没有折扣。
        /// </summary>
        private bool hasDiscount;
        /// <summary>
        /// 运费承担方式 seller卖家承担，buyer买家承担。
        /// </summary>
        private String freightPayer;
        /// <summary>
        /// 宝贝是否有发票 true有发票，false没有发票。
        /// </summary>
        private bool hasInvoice;
        /// <summary>
        /// 宝贝是否有保修 true有保修，false没有保修。
        /// </summary>
        private bool hasWarranty;
        /// <summary>
        /// 宝贝是否有橱窗推荐 true橱窗推荐，false没有橱窗推荐。
        /// </summary>
        private bool hasShowCase;
        /// <summary>
        /// 商品修改时间，不会改变。
        /// </summary>
        private Nullable<DateTime> modifiedTime;
        /// <summary>
        /// 甩卖商品可售卖件数，非甩卖剩余件数为0 
        /// </summary>
        private String increment;
        /// <summary>
        /// 商品发布审核状态，详细解释查询返回字段说明 。
        /// </summary>
        private String approveStatus;
        /// <summary>
        /// 邮费模版id。由运费模版扩展而来...
        /// </summary>
        private long postageID;
        /// <summary>
        ///  宝贝所属的产品id。
        /// </summary>
        private long productID;
        /// <summary>
        ///  商品积分返点的额度。
        /// </summary>
        private long auctionPoint;
        /// <summary>
        /// 商品属性的别名。
        /// </summary>
        private String propertyAlias;
        /// <summary>
        /// 商家为商品设置的外部id。
        /// </summary>
        private String outerID;
        /// <summary>
        /// 是否是闪电卖。
        /// </summary>
        private bool isVirtual;
        /// <summary>
        /// 是否是淘宝标准模板上传的宝贝。
        /// </summary>
        private bool isTaobao;
        /// <summary>
        /// 商品是不是在淘宝整个网站都可以卖。
        /// </summary>
        private bool isEx;
        /// <summary>
        /// 是否是定时放入仓库的宝贝，以前的拍卖宝贝用。他们的说明是：timing：定时放入仓库库内的商品。
        /// </summary>
        private bool isTiming;
        /// <summary>
        /// 是否是3D宝贝。
        /// </summary>
        private bool is_3d;
        /// <summary>
        /// 宝贝评分。
        /// </summary>
        private int score;
        /// <summary>
        /// 宝贝销量。
        /// </summary>
        private int volume;
        /// <summary>
        /// 是否加入一站式。
        /// </summary>
        private bool oneStation;
        /// <summary>
        /// second_kill为true时表示该商品可以秒杀。
        /// </summary>
        private String secondKill;
        /// <summary>
        /// 淘宝无线详情页面。
        /// </summary>
        private String auto_fill;
        /// <summary>
        /// 商品是否违规。
        /// </summary>
        private bool violation;
        /// <summary>
        /// 宝贝创建时间，新建时候修改列表页的创建时间。如果seller_cids 里不传值则商品自动冻结。
        /// </summary>
        private Nullable<DateTime> createdTime;
        /// <summary>
        /// 是否加入消费者保障服务。
        /// </summary>
        private bool isPrepay;
        /// <summary>
        /// 更新手机描述。
        /// </summary>
        private String wapDesc;
        /// <summary>
        /// 更新淘宝无线详情页面。
        /// </summary>
        private String wapDetailURL;
        /// <summary>
        /// COD邮费模版id。
        /// </summary>
        private long codPostageID;
        /// <summary>
        /// 商品是否有实物凭证。
        /// </summary>
        private bool sellPromise;
        /// <summary>
        /// 商品唯一ID在本系统中的ID
        /// </summary>
        private String webshopID;
        
        /// <summary>
        /// Id is the local int key, separate from Numiid (the long item number) and from the string
        /// WebshopID; this class fills in none of them.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// DetailURL is stored as plain text and is not parsed as a URI, so malformed text is kept.
        /// </summary>
        public String DetailURL
        {
            get { return detailURL; }
            set { detailURL = value; }
        }

        /// <summary>
        /// Numiid is a non-nullable long, so an item that has not been given a number reads 0.
        /// </summary>
        public long Numiid
        {
            get { return numiid; }
            set { numiid = value; }
        }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        public String Nick
        {
            get { return nick; }
            set { nick = value; }
        }

        /// <summary>
        /// Type is a free string; the values named in its doc are not enforced, so any text is
        /// kept.
        /// </summary>
        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// PropsName and Props hold semicolon-separated pairs, each joined by a colon; they are
        /// kept as raw strings and are not checked against each other or against WebAttrValue rows.
        /// </summary>
        public String PropsName
        {
            get { return propsName; }
            set { propsName = value; }
        }

        public String PromotedService
        {
            get { return promotedService; }
            set { promotedService = value; }
        }

        /// <summary>
        /// CID2 is a single long while SellerCIDs is a string; no splitting or conversion between
        /// them happens here.
        /// </summary>
        public long CID2
        {
            get { return cID2; }
            set { cID2 = value; }
        }

        public String SellerCIDs
        {
            get { return sellerCIDs; }
            set { sellerCIDs = value; }
        }

        public String Props
        {
            get { return props; }
            set { props = value; }
        }

        /// <summary>
        /// InputPIDs and InputStr are each comma-separated lists kept as raw strings; this class
        /// does not split them or check that both hold the same number of entries.
        /// </summary>
        public String InputPIDs
        {
            get { return inputPIDs; }
            set { inputPIDs = value; }
        }

        public String InputStr
        {
            get { return inputStr; }
            set { inputStr = value; }
        }

        /// <summary>
        /// Desc has no length limit here and may hold a description of any size.
        /// </summary>
        public String Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        /// <summary>
        /// Num is a long count with no lower bound here, so a negative value is stored as given.
        /// </summary>
        public long Num
        {
            get { return num; }
            set { num = value; }
        }

        /// <summary>
        /// Validthru is a long day count stored as given; the five-digit format in its doc is not
        /// checked.
        /// </summary>
        public long Validthru
        {
            get { return validthru; }
            set { validthru = value; }
        }

        /// <summary>
        /// ListTime, DelistTime, ModifiedTime and CreatedTime are Nullable&lt;DateTime&gt;, so an
        /// unknown time reads null instead of DateTime.MinValue; neither setter checks that
        /// DelistTime falls after ListTime.
        /// </summary>
        public Nullable<DateTime> ListTime
        {
            get { return listTime; }
            set { listTime = value; }
        }

        public Nullable<DateTime> DelistTime
        {
            get { return delistTime; }
           set { delistTime = value; }
        }

        /// <summary>
        /// StuffStatus is likewise free text and accepts any string.
        /// </summary>
        public String StuffStatus
        {
            get { return stuffStatus; }
            set { stuffStatus = value; }
        }

        /// <summary>
        /// Price, PostFee, ExpressFee and EmsFee are plain doubles that start at 0, so a fee of 0
        /// and a fee never supplied read the same; double arithmetic can show binary rounding, for
        /// example 19.9 * 3 gives 59.699999999999996.
        /// </summary>
        public double Price
        {
            get { return price; }
            set { price = value; }
        }

        public double PostFee
        {
            get { return postFee; }
            set { postFee = value; }
        }

        public double ExpressFee
        {
            get { return expressFee; }
            set { expressFee = value; }
        }

        public double EmsFee
        {
            get { return emsFee; }
            set { emsFee = value; }
        }

        /// <summary>
        /// HasDiscount, HasInvoice, HasWarranty and HasShowCase are plain bools, so an unset flag
        /// reads false exactly like an explicit false.
        /// </summary>
        public bool HasDiscount
        {
            get { return hasDiscount; }
            set { hasDiscount = value; }
        }

        /// <summary>
        /// FreightPayer is free text, and nothing here ties it to PostFee or ExpressFee.
        /// </summary>
        public String FreightPayer
        {
            get { return freightPayer; }
            set { freightPayer = value; }
        }

        public bool HasInvoice
        {
            get { return hasInvoice; }
            set { hasInvoice = value; }
        }

        public bool HasWarranty
        {
            get { return hasWarranty; }
            set { hasWarranty = value; }
        }

        public bool HasShowCase
        {
            get { return hasShowCase; }
            set { hasShowCase = value; }
        }

        public Nullable<DateTime> ModifiedTime
        {
            get { return modifiedTime; }
            set { modifiedTime = value; }
        }

        /// <summary>
        /// Increment is a string, not a number, even though its doc describes a count, so
        /// arithmetic on it needs parsing by the caller.
        /// </summary>
        public String Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        /// <summary>
        /// ApproveStatus is stored as a raw string, with no list of allowed values here.
        /// </summary>
        public String ApproveStatus
        {
            get { return approveStatus; }
            set { approveStatus = value; }
        }

        /// <summary>
        /// PostageID, ProductID, AuctionPoint and CodPostageID are non-nullable longs, so a missing
        /// id reads 0.
        /// </summary>
        public long PostageID
        {
            get { return postageID; }
            set { postageID = value; }
        }

        public long ProductID
        {
            get { return productID; }
            set { productID = value; }
        }

        public long AuctionPoint
        {
            get { return auctionPoint; }
            set { auctionPoint = value; }
        }

        public String PropertyAlias
        {
            get { return propertyAlias; }
            set { propertyAlias = value; }
        }

        /// <summary>
        /// OuterID holds the seller-set outer id as a string; nothing here relates it to WebshopID
        /// or Id.
        /// </summary>
        public String OuterID
        {
            get { return outerID; }
            set { outerID = value; }
        }

        public bool IsVirtual
        {
            get { return isVirtual; }
            set { isVirtual = value; }
        }

        public bool IsTaobao
        {
            get { return isTaobao; }
            set { isTaobao = value; }
        }

        public bool IsEx
        {
            get { return isEx; }
            set { isEx = value; }
        }

        public bool IsTiming
        {
            get { return isTiming; }
            set { isTiming = value; }
        }

        public bool Is_3d
        {
            get { return is_3d; }
            set { is_3d = value; }
        }

        /// <summary>
        /// Score and Volume are ints that start at 0 and are stored as given, with no upper or
        /// lower bound.
        /// </summary>
        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public int Volume
        {
            get { return volume; }
            set { volume = value; }
        }

        public bool OneStation
        {
            get { return oneStation; }
            set { oneStation = value; }
        }

        /// <summary>
        /// SecondKill is a string even though its doc speaks of true, so a caller must compare text
        /// such as "true" rather than read a bool.
        /// </summary>
        public String SecondKill
        {
            get { return secondKill; }
            set { secondKill = value; }
        }

        public String Auto_fill
        {
            get { return auto_fill; }
            set { auto_fill = value; }
        }

        public bool Violation
        {
            get { return violation; }
            set { violation = value; }
        }

        public Nullable<DateTime> CreatedTime
        {
            get { return createdTime; }
            set { createdTime = value; }
        }

        public bool IsPrepay
        {
            get { return isPrepay; }
            set { isPrepay = value; }
        }

        /// <summary>
        /// WapDesc and WapDetailURL are separate strings from Desc and DetailURL, so setting one
        /// pair does not update the other.
        /// </summary>
        public String WapDesc
        {
            get { return wapDesc; }
            set { wapDesc = value; }
        }

        public String WapDetailURL
        {
            get { return wapDetailURL; }
            set { wapDetailURL = value; }
        }

        public long CodPostageID
        {
            get { return codPostageID; }
            set { codPostageID = value; }
        }

        public bool SellPromise
        {
            get { return sellPromise; }
            set { sellPromise = value; }
        }

        /// <summary>
        /// WebshopID starts null and is never derived from Numiid or OuterID, so it holds only what
        /// a caller assigns.
        /// </summary>
        public String WebshopID
        {
	        get { return webshopID;}
	        set { webshopID = value;}
        }
    }
}
