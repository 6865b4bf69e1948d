/*
 * Holds one sales order header taken from a web shop: buyer and delivery details, amounts,
 * logistics, print, lock, check and return-handling state. Beyond trivial accessors it has no
 * methods; its only behavior is in the field initializers, which give a new instance non-null
 * empty strings, a fixed class type id, order and transaction status 1 and a creation time taken
 * at construction. Nullable fields mark values such as dates and staff ids that may be absent,
 * while non-nullable counters and flags start at 0 or false.
 */
using System;
namespace TaoBao.Model {
    /// <summary>
    /// WebSaleOrder:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class WebSaleOrder {
        /// <summary>
        /// The empty constructor depends on the field initializers below, which run before its
        /// body, to set up a new order.
        /// </summary>
        public WebSaleOrder() { }
        #region Model
        /// <summary>
        /// Money values use decimal, so base-ten amounts are exact: 12.30 + 0.70 gives exactly
        /// 13.00, with no binary rounding error.
        /// </summary>
        private decimal _falipayAmount;
        private int _fid;
        /// <summary>
        /// Every new order starts with this class type id, and FClassTypeID returns it unless a
        /// setter overwrites it.
        /// </summary>
        private int _fclasstypeid = 1014300;
        /// <summary>
        /// The order date has no initializer and is not nullable, so an unset order date reads as
        /// DateTime.MinValue rather than null, unlike the nullable site dates further down.
        /// </summary>
        private DateTime _forderdate;
        /// <summary>
        /// String fields start as an empty string, so reading one on a new instance gives "" rather
        /// than null; a setter can still store null, because no property checks its value.
        /// </summary>
        private string _fwebshopid = "";
        private string _fsiteorderid = "";
        private string _forderid = "";
        /// <summary>
        /// Integer codes and type fields without an initializer start at 0.
        /// </summary>
        private int _funiquecode;
        private int _fordertype;
        private decimal _famount;
        private string _fbuyernick = "";
        private string _fbuyername = "";
        private string _fconsignee = "";
        private string _ftelephone = "";
        private string _fzipcode = "";
        private string _fdeliveryaddress = "";
        /// <summary>
        /// The logistics company appears twice, as this integer id and as the text in
        /// _flogisticscomp; both are stored on their own and nothing here keeps them in step.
        /// </summary>
        private int _flogisticsid;
        private string _flogisticscomp = "";
        private string _flogisticsorder = "";
        private decimal _flogisticscost;
        private decimal _fweight;
        private decimal _ftotalfreight;
        private string _fmergeorder = "";
        private int _fmergestatus;
        /// <summary>
        /// The transaction status starts at 1 rather than 0.
        /// </summary>
        private int _ftransactionstatus = 1;
        private string _freasonsforfailure = "";
        private int _fappraisalstatus;
        /// <summary>
        /// By the FOrderStatus summary, 1 is the review state, so a newly built order sits in
        /// review instead of the unknown state 0 until something sets it otherwise.
        /// </summary>
        private int _forderstatus = 1;
        /// <summary>
        /// Check, lock, print and appraisal flags start false, so a new order is neither checked
        /// nor locked and nothing has been printed.
        /// </summary>
        private bool _fcheckstatus;
        private bool _flockstatus;
        private string _flockrem = "";
        private bool _fisprintexpress;
        private bool _fisprintsend;
        private int _finvoicestatus;
        private int _finnerinvoice;
        /// <summary>
        /// Staff references are nullable ints; null means no person was recorded, which is distinct
        /// from an id of 0.
        /// </summary>
        private int? _fchkman;
        private int? _fpickman;
        private int? _fshippingman;
        private string _fpickrem = "";
        private string _forderrem = "";
        private string _fshippingrem = "";
        /// <summary>
        /// Taken from the local clock when the instance is built, not when it is saved, so an
        /// object kept around for a while carries that earlier moment; the DateTime has Local kind.
        /// </summary>
        private DateTime _fcreatedate = DateTime.Now;
        /// <summary>
        /// The modify date starts null, so an untouched order has no modification time, while the
        /// create date always holds a value.
        /// </summary>
        private DateTime? _fmodifydate;
        private string _ftransclosereason = "";
        private int _fstockid;
        private int _forderflag;
        private bool _fisbuyerappraisal;
        private bool _fissellerappraisal;
        private bool _fisprintpick;
        /// <summary>
        /// Site, logistics and check dates are nullable; null marks an event such as payment or
        /// completion that has not happened or was not supplied.
        /// </summary>
        private DateTime? _flogisticsdate;
        private string _fdeliveryprovince = "";
        private string _fdeliverycity = "";
        private string _fdeliverydistrict = "";
        private DateTime? _fsiteorderdate;
        private DateTime? _fsiteenddate;
        private DateTime? _fsitepaydate;
        /// <summary>
        /// The "Old" amounts keep pre-discount figures beside the actual amount in _famount so both
        /// can be compared; nothing here derives one from the other.
        /// </summary>
        private decimal _famountold;
        private decimal _fbuyerfreightold;
        private string _fmobile = "";
        private string _ftransactiontype = "";
        private int _fshippingtype;
        private DateTime? _fsitemodifydate;
        private decimal _fbuyercodfee;
        private bool _fweightstatus;
        /// <summary>
        /// Print counters start at 0 and are separate from the printed flags _fisprintexpress and
        /// _fisprintsend; nothing here increments them or ties a count to its flag.
        /// </summary>
        private int _fprintexpresscount;
        private int _fprintsendcount;
        private string _ffeebillno = "";
        private string _fchkrem = "";
        private string _foutstockbillno = "";
        private decimal _fbalanceamount;
        private string _fbuyermessage = "";
        private string _fsellermessage = "";
        private string _fpreorderrem = "";
        private string _fprebuyermessage = "";
        private int _fsendtype;
        /// <summary>
        /// Discount and cash-on-delivery fees, including the pre-order variants, are separate
        /// decimals starting at 0, with no link between the normal and pre-order values.
        /// </summary>
        private decimal _fdiscountfee;
        /// <summary>
        /// The delay in days and the expected send date are independent: setting a delay of 3 days
        /// leaves _fsenddate unchanged.
        /// </summary>
        private int _fdelayday;
        private DateTime? _fsenddate;
        private string _fserverno = "";
        private bool _fisclaim;
        private string _fsrcno = "";
        private decimal _fprebuyercodfee;
        private decimal _fprediscountfee;
        private int? _fbiller;
        private DateTime? _fpickdate;
        /// <summary>
        /// Export and upload state use int 0/1 instead of bool according to their summaries, so
        /// other integers can be stored as well.
        /// </summary>
        private int _fisexport;
        private int? _flockman;
        private int _fshippingid;
        private bool _fisassignedexpress;
        private string _fbuyeremail = "";
        private DateTime? _fchkdate;
        private int _fvoidstatus;
        private string _freceiptid = "";
        private string _fretrunnote = "";
        /// <summary>
        /// Return-handling fields are nullable ints, so null ("never recorded") stays distinct from
        /// 0 ("not yet done").
        /// </summary>
        private int? _fsignatory;
        private int? _fdisposetype;
        private int? _fretruninstatus;
        private int? _fexchangeinstatus;
        private int? _freceiptbiller;
        private int _fuploadstatus;
        /// <summary>
        /// 支付宝金额
        /// </summary>
        public decimal FalipayAmount {
            // The Alipay amount is stored on its own; nothing recalculates it or FAmount when the
            // other changes.
            set { _falipayAmount = value; }
            get { return _falipayAmount; }
        }
        /// <summary>
        /// 自增主键
        /// </summary>
        public int FID {
            set { _fid = value; }
            get { return _fid; }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        public int FClassTypeID {
            // Overwriting this replaces the construction default for this instance only; other new
            // instances still start with the initializer value.
            set { _fclasstypeid = value; }
            get { return _fclasstypeid; }
        }
        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime FOrderDate {
            // Any DateTime is accepted, including DateTime.MinValue, and no order relative to
            // FSiteOrderDate is enforced.
            set { _forderdate = value; }
            get { return _forderdate; }
        }
        /// <summary>
        /// 货架
        /// </summary>
        public string FWebshopID {
            set { _fwebshopid = value; }
            get { return _fwebshopid; }
        }
        /// <summary>
        /// 网站交易号
        /// </summary>
        public string FSiteOrderID {
            set { _fsiteorderid = value; }
            get { return _fsiteorderid; }
        }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string FOrderID {
            // The internal order number and the site trade number are separate strings; both start
            // empty, so an empty value means not yet assigned rather than missing.
            set { _forderid = value; }
            get { return _forderid; }
        }
        /// <summary>
        /// 定单识别码
        /// </summary>
        public int FUniqueCode {
            set { _funiquecode = value; }
            get { return _funiquecode; }
        }
        /// <summary>
        /// 订单类型（系统定义）
        /// </summary>
        public int FOrderType {
            set { _fordertype = value; }
            get { return _fordertype; }
        }
        /// <summary>
        /// 实收
        /// </summary>
        public decimal FAmount {
            // No rounding is applied; a value such as 19.995 is kept exactly as given.
            set { _famount = value; }
            get { return _famount; }
        }
        /// <summary>
        /// 买家昵称
        /// </summary>
        public string FBuyerNick {
            set { _fbuyernick = value; }
            get { return _fbuyernick; }
        }
        /// <summary>
        /// 买家收货人
        /// </summary>
        public string FBuyerName {
            set { _fbuyername = value; }
            get { return _fbuyername; }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        public string FConsignee {
            set { _fconsignee = value; }
            get { return _fconsignee; }
        }
        /// <summary>
        /// 固定电话
        /// </summary>
        public string FTelephone {
            set { _ftelephone = value; }
            get { return _ftelephone; }
        }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string FZipCode {
            set { _fzipcode = value; }
            get { return _fzipcode; }
        }
        /// <summary>
        /// 送货地址
        /// </summary>
        public string FDeliveryAddress {
            set { _fdeliveryaddress = value; }
            get { return _fdeliveryaddress; }
        }
        /// <summary>
        /// 物流公司
        /// </summary>
        public int FLogisticsID {
            set { _flogisticsid = value; }
            get { return _flogisticsid; }
        }
        /// <summary>
        /// 物流公司
        /// </summary>
        public string FLogisticsComp {
            set { _flogisticscomp = value; }
            get { return _flogisticscomp; }
        }
        /// <summary>
        /// 物流单号
        /// </summary>
        public string FLogisticsOrder {
            set { _flogisticsorder = value; }
            get { return _flogisticsorder; }
        }
        /// <summary>
        /// 物流费用
        /// </summary>
        public decimal FLogisticsCost {
            set { _flogisticscost = value; }
            get { return _flogisticscost; }
        }
        /// <summary>
        /// 重量
        /// </summary>
        public decimal FWeight {
            set { _fweight = value; }
            get { return _fweight; }
        }
        /// <summary>
        /// 总运费
        /// </summary>
        public decimal FTotalFreight {
            set { _ftotalfreight = value; }
            get { return _ftotalfreight; }
        }
        /// <summary>
        /// 合并订单号
        /// </summary>
        public string FMergeOrder {
            set { _fmergeorder = value; }
            get { return _fmergeorder; }
        }
        /// <summary>
        /// 合并状态
        /// </summary>
        public int FMergeStatus {
            set { _fmergestatus = value; }
            get { return _fmergestatus; }
        }
        /// <summary>
        /// 交易状态
        /// </summary>
        public int FTransactionStatus {
            set { _ftransactionstatus = value; }
            get { return _ftransactionstatus; }
        }
        /// <summary>
        /// 交易失败原因
        /// </summary>
        public string FReasonsForFailure {
            set { _freasonsforfailure = value; }
            get { return _freasonsforfailure; }
        }
        /// <summary>
        /// 评价状态
        /// </summary>
        public int FAppraisalStatus {
            set { _fappraisalstatus = value; }
            get { return _fappraisalstatus; }
        }
        /// <summary>
        /// 订单状态0未知1审核2生效9关闭
        /// </summary>
        public int FOrderStatus {
            // Any int is accepted, including values outside 0, 1, 2 and 9 listed in the summary.
            set { _forderstatus = value; }
            get { return _forderstatus; }
        }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool FCheckStatus {
            set { _fcheckstatus = value; }
            get { return _fcheckstatus; }
        }
        /// <summary>
        /// 锁定状态
        /// </summary>
        public bool FLockStatus {
            // Locking is only this flag plus the reason and lock-person fields; setting it blocks
            // nothing within this class.
            set { _flockstatus = value; }
            get { return _flockstatus; }
        }
        /// <summary>
        /// 锁定原因
        /// </summary>
        public string FLockRem {
            set { _flockrem = value; }
            get { return _flockrem; }
        }
        /// <summary>
        /// 已打印快递单
        /// </summary>
        public bool FIsPrintExpress {
            set { _fisprintexpress = value; }
            get { return _fisprintexpress; }
        }
        /// <summary>
        /// 已打印发货单
        /// </summary>
        public bool FIsPrintSend {
            set { _fisprintsend = value; }
            get { return _fisprintsend; }
        }
        /// <summary>
        /// 开票状态
        /// </summary>
        public int FInvoiceStatus {
            set { _finvoicestatus = value; }
            get { return _finvoicestatus; }
        }
        /// <summary>
        /// 内部开票
        /// </summary>
        public int FInnerInvoice {
            set { _finnerinvoice = value; }
            get { return _finnerinvoice; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public int? FChkMan {
            set { _fchkman = value; }
            get { return _fchkman; }
        }
        /// <summary>
        /// 拣货人
        /// </summary>
        public int? FPickMan {
            set { _fpickman = value; }
            get { return _fpickman; }
        }
        /// <summary>
        /// 发货人
        /// </summary>
        public int? FShippingMan {
            set { _fshippingman = value; }
            get { return _fshippingman; }
        }
        /// <summary>
        /// 拣货备注
        /// </summary>
        public string FPickRem {
            set { _fpickrem = value; }
            get { return _fpickrem; }
        }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string FOrderRem {
            set { _forderrem = value; }
            get { return _forderrem; }
        }
        /// <summary>
        /// 发货备注
        /// </summary>
        public string FShippingRem {
            set { _fshippingrem = value; }
            get { return _fshippingrem; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime FCreatedate {
            // The setter replaces the construction-time value, for example when an order is loaded
            // from storage with its original creation time.
            set { _fcreatedate = value; }
            get { return _fcreatedate; }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? FModifydate {
            set { _fmodifydate = value; }
            get { return _fmodifydate; }
        }
        /// <summary>
        /// 交易关闭原因
        /// </summary>
        public string FTransCloseReason {
            set { _ftransclosereason = value; }
            get { return _ftransclosereason; }
        }
        /// <summary>
        /// 库存ID
        /// </summary>
        public int FStockID {
            set { _fstockid = value; }
            get { return _fstockid; }
        }
        /// <summary>
        /// 纪念旗标示
        /// </summary>
        public int FOrderFlag {
            set { _forderflag = value; }
            get { return _forderflag; }
        }
        /// <summary>
        /// 买家已评价0未评1已评
        /// </summary>
        public bool FIsBuyerAppraisal {
            // Held as bool while the summary speaks of 0/1: false matches 0 and true matches 1.
            set { _fisbuyerappraisal = value; }
            get { return _fisbuyerappraisal; }
        }
        /// <summary>
        /// 卖家已评价0未评1已评
        /// </summary>
        public bool FIsSellerAppraisal {
            set { _fissellerappraisal = value; }
            get { return _fissellerappraisal; }
        }
        /// <summary>
        /// 已打印拣货单
        /// </summary>
        public bool FIsPrintPick {
            set { _fisprintpick = value; }
            get { return _fisprintpick; }
        }
        /// <summary>
        /// 发货日期
        /// </summary>
        public DateTime? FLogisticsDate {
            set { _flogisticsdate = value; }
            get { return _flogisticsdate; }
        }
        /// <summary>
        /// 省份
        /// </summary>
        public string FDeliveryProvince {
            set { _fdeliveryprovince = value; }
            get { return _fdeliveryprovince; }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public string FDeliveryCity {
            set { _fdeliverycity = value; }
            get { return _fdeliverycity; }
        }
        /// <summary>
        /// 行政区域
        /// </summary>
        public string FDeliveryDistrict {
            set { _fdeliverydistrict = value; }
            get { return _fdeliverydistrict; }
        }
        /// <summary>
        /// 网店订单下单日
        /// </summary>
        public DateTime? FSiteOrderDate {
            set { _fsiteorderdate = value; }
            get { return _fsiteorderdate; }
        }
        /// <summary>
        /// 网店订单交易完成日
        /// </summary>
        public DateTime? FSiteEndDate {
            set { _fsiteenddate = value; }
            get { return _fsiteenddate; }
        }
        /// <summary>
        /// 网店订单支付日
        /// </summary>
        public DateTime? FSitePayDate {
            set { _fsitepaydate = value; }
            get { return _fsitepaydate; }
        }
        /// <summary>
        /// 原店铺折扣前金额
        /// </summary>
        public decimal FAmountOld {
            set { _famountold = value; }
            get { return _famountold; }
        }
        /// <summary>
        /// 原店铺折扣前运费
        /// </summary>
        public decimal FBuyerFreightOld {
            set { _fbuyerfreightold = value; }
            get { return _fbuyerfreightold; }
        }
        /// <summary>
        /// 移动电话
        /// </summary>
        public string FMobile {
            set { _fmobile = value; }
            get { return _fmobile; }
        }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string FTransactionType {
            set { _ftransactiontype = value; }
            get { return _ftransactiontype; }
        }
        /// <summary>
        /// 配送方式
        /// </summary>
        public int FShippingType {
            set { _fshippingtype = value; }
            get { return _fshippingtype; }
        }
        /// <summary>
        /// 原店铺订单修改日
        /// </summary>
        public DateTime? FSiteModifydate {
            set { _fsitemodifydate = value; }
            get { return _fsitemodifydate; }
        }
        /// <summary>
        /// 原店铺货到付款服务费
        /// </summary>
        public decimal FBuyerCodfee {
            set { _fbuyercodfee = value; }
            get { return _fbuyercodfee; }
        }
        /// <summary>
        /// 淘宝运费结算
        /// </summary>
        public bool FWeightStatus {
            set { _fweightstatus = value; }
            get { return _fweightstatus; }
        }
        /// <summary>
        /// 快递单打印次数
        /// </summary>
        public int FPrintExpressCount {
            // The setter can also lower or reset the count; negative values are not rejected.
            set { _fprintexpresscount = value; }
            get { return _fprintexpresscount; }
        }
        /// <summary>
        /// 发货单打印次数
        /// </summary>
        public int FPrintSendCount {
            set { _fprintsendcount = value; }
            get { return _fprintsendcount; }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string FFeeBillNO {
            set { _ffeebillno = value; }
            get { return _ffeebillno; }
        }
        /// <summary>
        /// 审核备注
        /// </summary>
        public string FChkRem {
            set { _fchkrem = value; }
            get { return _fchkrem; }
        }
        /// <summary>
        /// 出库单据号
        /// </summary>
        public string FOutStockBillNO {
            set { _foutstockbillno = value; }
            get { return _foutstockbillno; }
        }
        /// <summary>
        /// 已付未确认
        /// </summary>
        public decimal FBalanceAmount {
            set { _fbalanceamount = value; }
            get { return _fbalanceamount; }
        }
        /// <summary>
        /// 买家留言
        /// </summary>
        public string FBuyerMessage {
            set { _fbuyermessage = value; }
            get { return _fbuyermessage; }
        }
        /// <summary>
        /// 卖家备注
        /// </summary>
        public string FSellerMessage {
            set { _fsellermessage = value; }
            get { return _fsellermessage; }
        }
        /// <summary>
        /// 预订备注
        /// </summary>
        public string FPreOrderRem {
            set { _fpreorderrem = value; }
            get { return _fpreorderrem; }
        }
        /// <summary>
        /// 预订买家留言
        /// </summary>
        public string FPreBuyerMessage {
            set { _fprebuyermessage = value; }
            get { return _fprebuyermessage; }
        }
        /// <summary>
        /// 确认预订方式
        /// </summary>
        public int FSendType {
            set { _fsendtype = value; }
            get { return _fsendtype; }
        }
        /// <summary>
        /// 折扣率
        /// </summary>
        public decimal FDiscountFee {
            set { _fdiscountfee = value; }
            get { return _fdiscountfee; }
        }
        /// <summary>
        /// 延时发货天数
        /// </summary>
        public int FDelayDay {
            // Negative delays are accepted, and the value does not feed into FSendDate.
            set { _fdelayday = value; }
            get { return _fdelayday; }
        }
        /// <summary>
        /// 预计发货日
        /// </summary>
        public DateTime? FSendDate {
            set { _fsenddate = value; }
            get { return _fsenddate; }
        }
        /// <summary>
        /// 串单原订单号
        /// </summary>
        public string FServerNO {
            set { _fserverno = value; }
            get { return _fserverno; }
        }
        /// <summary>
        /// 无包邮地区
        /// </summary>
        public bool FIsClaim {
            set { _fisclaim = value; }
            get { return _fisclaim; }
        }
        /// <summary>
        /// 来源单据号
        /// </summary>
        public string FSrcNo {
            set { _fsrcno = value; }
            get { return _fsrcno; }
        }
        /// <summary>
        /// 预订PC货到付款费
        /// </summary>
        public decimal FPreBuyerCodfee {
            set { _fprebuyercodfee = value; }
            get { return _fprebuyercodfee; }
        }
        /// <summary>
        /// 预订PC折扣
        /// </summary>
        public decimal FPreDiscountFee {
            set { _fprediscountfee = value; }
            get { return _fprediscountfee; }
        }
        /// <summary>
        /// 客服
        /// </summary>
        public int? FBiller {
            set { _fbiller = value; }
            get { return _fbiller; }
        }
        /// <summary>
        /// 取现日期
        /// </summary>
        public DateTime? FPickDate {
            set { _fpickdate = value; }
            get { return _fpickdate; }
        }
        /// <summary>
        /// 发货导出0未导出1已导出
        /// </summary>
        public int FIsExport {
            // Starts at 0, the not-exported state in the summary, for every new order.
            set { _fisexport = value; }
            get { return _fisexport; }
        }
        /// <summary>
        /// 锁单人
        /// </summary>
        public int? FLockMan {
            set { _flockman = value; }
            get { return _flockman; }
        }
        /// <summary>
        /// 商铺
        /// </summary>
        public int FShippingID {
            set { _fshippingid = value; }
            get { return _fshippingid; }
        }
        /// <summary>
        /// 已指定快递
        /// </summary>
        public bool FIsAssignedExpress {
            set { _fisassignedexpress = value; }
            get { return _fisassignedexpress; }
        }
        /// <summary>
        /// 买家邮件地址
        /// </summary>
        public string FBuyerEMail {
            set { _fbuyeremail = value; }
            get { return _fbuyeremail; }
        }
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime? FChkDate {
            set { _fchkdate = value; }
            get { return _fchkdate; }
        }
        /// <summary>
        /// 作废状态
        /// </summary>
        public int FVoidStatus {
            set { _fvoidstatus = value; }
            get { return _fvoidstatus; }
        }
        /// <summary>
        /// 退换货单号
        /// </summary>
        public string FReceiptID {
            set { _freceiptid = value; }
            get { return _freceiptid; }
        }
        /// <summary>
        /// 客服备注
        /// </summary>
        public string FRetrunNote {
            set { _fretrunnote = value; }
            get { return _fretrunnote; }
        }
        /// <summary>
        /// 签收网点（分公司）
        /// </summary>
        public int? FSignatory {
            set { _fsignatory = value; }
            get { return _fsignatory; }
        }
        /// <summary>
        /// 处理方式
        /// </summary>
        public int? FDisposeType {
            set { _fdisposetype = value; }
            get { return _fdisposetype; }
        }
        /// <summary>
        /// 退换货入库0未1已
        /// </summary>
        public int? FRetrunInStatus {
            // Returns null when no return-to-stock state has been recorded, which callers must
            // tell apart from 0.
            set { _fretruninstatus = value; }
            get { return _fretruninstatus; }
        }
        /// <summary>
        /// 换货入库0未1已
        /// </summary>
        public int? FExchangeInStatus {
            set { _fexchangeinstatus = value; }
            get { return _fexchangeinstatus; }
        }
        /// <summary>
        /// 退换货审批人
        /// </summary>
        public int? FReceiptBiller {
            set { _freceiptbiller = value; }
            get { return _freceiptbiller; }
        }
        /// <summary>
        /// 发货需求 0未发 1已发
        /// </summary>
        public int FUpLoadStatus {
            // Starts at 0, the not-sent state in the summary; as an int it can also hold values
            // other than 0 and 1.
            set { _fuploadstatus = value; }
            get { return _fuploadstatus; }
        }
        #endregion Model

    }
}
