/*
 * Models one line of a web sale order on the ERP side: order and site ids, item, unit, quantity,
 * price and amount, stock figures, appraisals, refund, return and exchange data, promotion links
 * and sign-off dates. Unlike the other models, it is marked [Serializable], uses decimal for
 * quantities and money, and gives most strings a starting value of "" rather than null. Properties
 * are set/get pairs with no checks, so FAmount is stored as given and is not computed from
 * FQuantity and FPrice. FCreatedate is stamped with the local time when the object is built.
 */
using System;

namespace TaoBao.Model
{
    /// <summary>
    /// [Serializable] lets runtime serializers that honour it, such as BinaryFormatter, write out
    /// every private field below, including the nullable dates and the row-close flag.
    /// </summary>
    [Serializable]
    public class WebSaleOrderEntry
    {
        /// <summary>
        /// The empty constructor does no work of its own; defaults come from the field
        /// initialisers, which run each time an instance is created.
        /// </summary>
        public WebSaleOrderEntry()
        { }
        #region Model
        /// <summary>
        /// _fid and _fentryid have no initialiser and start at 0, so a new entry has no header or
        /// row id until a caller assigns one.
        /// </summary>
        private int _fid;
        private int _fentryid;
        private int _findex = 0;
        /// <summary>
        /// String fields initialised to "" let callers read Length or call string methods on a new
        /// entry without a null check, though a setter can still store null.
        /// </summary>
        private string _fsiteorderid = "";
        private string _forderid = "";
        private int _fitemid = 0;
        private int _funitid = 0;
        private decimal _fquantity = 0;
        private string _fattrtype = "";
        /// <summary>
        /// _fattrcode is the only nullable int here, so a missing attribute code reads null, while
        /// other missing ids such as _fitemid read 0.
        /// </summary>
        private int? _fattrcode;
        /// <summary>
        /// _fprice and _famount are independent decimals; with FQuantity 3 and FPrice 9.90, FAmount
        /// stays 0 until set, because nothing multiplies them here.
        /// </summary>
        private decimal _fprice = 0;
        private decimal _famount = 0;
        private int _fstockid = 0;
        private string _fbuyermessage = "";
        private string _fsellermessage = "";
        private string _fstatus = "";
        private decimal _frealstock = 0;
        private decimal _favailstock = 0;
        /// <summary>
        /// DateTime.Now is read when the instance is constructed, so FCreatedate holds the local
        /// construction time, not a later save time, unless a caller overwrites it.
        /// </summary>
        private DateTime _fcreatedate = DateTime.Now;
        /// <summary>
        /// Nullable dates such as _fmodifydate start null, which separates a time that was never
        /// set from a real one.
        /// </summary>
        private DateTime? _fmodifydate;
        private string _fbuyerappraisal = "";
        private string _fbuyerappraisaltext = "";
        private string _fsellerappraisal = "";
        private string _fsellerappraisaltext = "";
        private string _fchildorderid = "";
        /// <summary>
        /// The refund, return and promotion ints, decimals and bools below have no initialiser and
        /// start at 0 or false, so a zero status cannot be told apart from an unset one.
        /// </summary>
        private int _fpreparentid;
        private int _frefundstatus;
        private string _frefundid = "";
        private decimal _frefusedquantity;
        private DateTime? _frefuseddate;
        private int _fbackwarehouse;
        private string _fbackman = "";
        /// <summary>
        /// _fnumid is kept as a string while _fskuid is a long; converting between forms is left to
        /// callers.
        /// </summary>
        private string _fnumid = "";
        private long _fskuid;
        private decimal _fbackchangequantity;
        /// <summary>
        /// _fisfree is a string, not a bool, so it must be compared as text such as "true", and it
        /// reads "" when unset.
        /// </summary>
        private string _fisfree = "";
        private decimal _fdiscountfee;
        /// <summary>
        /// _fisproductmeal is a real bool, unlike _fisfree, and no check here links it to _fmealid
        /// or _fmealname.
        /// </summary>
        private bool _fisproductmeal;
        private int _fmealid;
        private string _fmealname = "";
        private string _frefuserem = "";
        private string _fchangerem = "";
        private int _fsalestatus;
        private DateTime? _fapplydate;
        private string _fapplyrem = "";
        private int _fratestatus;
        private decimal _fcheckedquantity;
        private decimal _fbuyerfreight;
        private string _fbarcode = "";
        private string _freturnbillno = "";
        private string _fbackbillno = "";
        private decimal _freturnqty;
        private decimal _fexchangeqty;
        private string _fexchangeorderno = "";
        private int _fsignstatus;
        private DateTime? _freceiptdate;
        private DateTime? _fretrundate;
        private DateTime? _fexchangedate;
        /// <summary>
        /// _fisrowclose starts false, so a new row reads as not closed.
        /// </summary>
        private bool _fisrowclose;
        /// <summary>
        /// Each property in this region lists its setter before its getter, which has no effect;
        /// every setter stores the value with no trimming, range check or null check.
        /// </summary>
        public int FID
        {
            set { _fid = value; }
            get { return _fid; }
        }
        public int FEntryID
        {
            set { _fentryid = value; }
            get { return _fentryid; }
        }
        public int FIndex
        {
            set { _findex = value; }
            get { return _findex; }
        }
        /// <summary>
        /// 供应商订单号
        /// </summary>
        public string FSiteOrderID
        {
            set { _fsiteorderid = value; }
            get { return _fsiteorderid; }
        }
        /// <summary>
        /// FOrderID and FSiteOrderID are both strings starting at ""; nothing here keeps them in
        /// step or requires either one to be filled.
        /// </summary>
        public string FOrderID
        {
            set { _forderid = value; }
            get { return _forderid; }
        }
        public int FItemID
        {
            set { _fitemid = value; }
            get { return _fitemid; }
        }
        public int FUnitID
        {
            set { _funitid = value; }
            get { return _funitid; }
        }
        /// <summary>
        /// FQuantity is decimal, so a fractional quantity such as 1.5 is held exactly; a negative
        /// value is also accepted.
        /// </summary>
        public decimal FQuantity
        {
            set { _fquantity = value; }
            get { return _fquantity; }
        }
        public string FAttrType
        {
            set { _fattrtype = value; }
            get { return _fattrtype; }
        }
        public int? FAttrCode
        {
            set { _fattrcode = value; }
            get { return _fattrcode; }
        }
        public decimal FPrice
        {
            set { _fprice = value; }
            get { return _fprice; }
        }
        public decimal FAmount
        {
            set { _famount = value; }
            get { return _famount; }
        }
        public int FStockID
        {
            set { _fstockid = value; }
            get { return _fstockid; }
        }
        /// <summary>
        /// 买家留言
        /// </summary>
        public string FBuyerMessage
        {
            set { _fbuyermessage = value; }
            get { return _fbuyermessage; }
        }
        /// <summary>
        /// 卖家留言
        /// </summary>
        public string FSellerMessage
        {
            set { _fsellermessage = value; }
            get { return _fsellermessage; }
        }
        public string FStatus
        {
            set { _fstatus = value; }
            get { return _fstatus; }
        }
        /// <summary>
        /// 真实销量
        /// </summary>
        public decimal FRealStock
        {
            // FRealStock and FAvailStock are values stored on the row; setting them here changes
            // only this object.
            set { _frealstock = value; }
            get { return _frealstock; }
        }
        /// <summary>
        /// 可用库存
        /// </summary>
        public decimal FAvailStock
        {
            set { _favailstock = value; }
            get { return _favailstock; }
        }
        public DateTime FCreatedate
        {
            set { _fcreatedate = value; }
            get { return _fcreatedate; }
        }
        public DateTime? FModifydate
        {
            set { _fmodifydate = value; }
            get { return _fmodifydate; }
        }
        /// <summary>
        /// 买家评论类型
        /// </summary>
        public string FBuyerAppraisal
        {
            set { _fbuyerappraisal = value; }
            get { return _fbuyerappraisal; }
        }
        /// <summary>
        /// 买家评论内容
        /// </summary>
        public string FBuyerAppraisalText
        {
            set { _fbuyerappraisaltext = value; }
            get { return _fbuyerappraisaltext; }
        }
        /// <summary>
        /// 卖家评论类型
        /// </summary>
        public string FSellerAppraisal
        {
            set { _fsellerappraisal = value; }
            get { return _fsellerappraisal; }
        }
        /// <summary>
        /// 卖家评论内容
        /// </summary>
        public string FSellerAppraisalText
        {
            set { _fsellerappraisaltext = value; }
            get { return _fsellerappraisaltext; }
        }
        public string FChildOrderID
        {
            set { _fchildorderid = value; }
            get { return _fchildorderid; }
        }
        public int FPreParentID
        {
            set { _fpreparentid = value; }
            get { return _fpreparentid; }
        }
        /// <summary>
        /// FRefundStatus has no codes listed in this class and starts at 0.
        /// </summary>
        public int FRefundStatus
        {
            set { _frefundstatus = value; }
            get { return _frefundstatus; }
        }
        /// <summary>
        /// 关联的退换商品ID
        /// </summary>
        public string FRefundID
        {
            set { _frefundid = value; }
            get { return _frefundid; }
        }
        /// <summary>
        /// 退款的商品数量
        /// </summary>
        public decimal FRefusedQuantity
        {
            // FRefusedQuantity, FBackChangeQuantity, FReturnQty and FExchangeQty are separate
            // decimals; none is derived from or capped by FQuantity, so a return quantity larger
            // than the ordered quantity is stored as given.
            set { _frefusedquantity = value; }
            get { return _frefusedquantity; }
        }
        /// <summary>
        /// 退换商品审核日期
        /// </summary>
        public DateTime? FRefuseddate
        {
            set { _frefuseddate = value; }
            get { return _frefuseddate; }
        }
        /// <summary>
        /// 退换货商品的实际入库仓库
        /// </summary>
        public int FBackWarehouse
        {
            set { _fbackwarehouse = value; }
            get { return _fbackwarehouse; }
        }
        /// <summary>
        /// 实际受理人
        /// </summary>
        public string FBackMan
        {
            set { _fbackman = value; }
            get { return _fbackman; }
        }
        /// <summary>
        /// 资料编号（淘宝NumID）
        /// </summary>
        public string FNumID
        {
            set { _fnumid = value; }
            get { return _fnumid; }
        }
        /// <summary>
        /// FSKUID is a non-nullable long, so a row without a SKU reads 0.
        /// </summary>
        public long FSKUID
        {
            set { _fskuid = value; }
            get { return _fskuid; }
        }
        /// <summary>
        /// 退货处理的退货数量
        /// </summary>
        public decimal FBackChangeQuantity
        {
            set { _fbackchangequantity = value; }
            get { return _fbackchangequantity; }
        }
        /// <summary>
        /// 是否赠品(true/false)
        /// </summary>
        public string FIsFree
        {
            set { _fisfree = value; }
            get { return _fisfree; }
        }
        /// <summary>
        /// 订单优惠折扣
        /// </summary>
        public decimal FDiscountFee
        {
            set { _fdiscountfee = value; }
            get { return _fdiscountfee; }
        }
        /// <summary>
        /// 是否促销单商品
        /// </summary>
        public bool FIsProductMeal
        {
            set { _fisproductmeal = value; }
            get { return _fisproductmeal; }
        }
        /// <summary>
        /// 促销单ID
        /// </summary>
        public int FMealID
        {
            set { _fmealid = value; }
            get { return _fmealid; }
        }
        /// <summary>
        /// 促销单名称
        /// </summary>
        public string FMealName
        {
            set { _fmealname = value; }
            get { return _fmealname; }
        }
        /// <summary>
        /// 退货原因
        /// </summary>
        public string FRefuseRem
        {
            set { _frefuserem = value; }
            get { return _frefuserem; }
        }
        /// <summary>
        /// 换货原因
        /// </summary>
        public string FChangeRem
        {
            set { _fchangerem = value; }
            get { return _fchangerem; }
        }
        /// <summary>
        /// 销售单状态
        /// </summary>
        public int FSaleStatus
        {
            set { _fsalestatus = value; }
            get { return _fsalestatus; }
        }
        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime? FApplyDate
        {
            set { _fapplydate = value; }
            get { return _fapplydate; }
        }
        /// <summary>
        /// 申请原因
        /// </summary>
        public string FApplyRem
        {
            set { _fapplyrem = value; }
            get { return _fapplyrem; }
        }
        /// <summary>
        /// 平台评价状态
        /// </summary>
        public int FRateStatus
        {
            set { _fratestatus = value; }
            get { return _fratestatus; }
        }
        /// <summary>
        /// 已签单数
        /// </summary>
        public decimal FCheckedQuantity
        {
            // FCheckedQuantity is tracked separately from FQuantity and is not bounded by it here.
            set { _fcheckedquantity = value; }
            get { return _fcheckedquantity; }
        }
        /// <summary>
        /// 买家应付货款
        /// </summary>
        public decimal FBuyerFreight
        {
            // FBuyerFreight starts at 0 and is not added into FAmount by this class.
            set { _fbuyerfreight = value; }
            get { return _fbuyerfreight; }
        }
        /// <summary>
        /// 条码
        /// </summary>
        public string FBarCode
        {
            set { _fbarcode = value; }
            get { return _fbarcode; }
        }
        /// <summary>
        /// 退货单关联单号
        /// </summary>
        public string FReturnBillNO
        {
            set { _freturnbillno = value; }
            get { return _freturnbillno; }
        }
        /// <summary>
        /// 退款单关联单号
        /// </summary>
        public string FBackBillNO
        {
            set { _fbackbillno = value; }
            get { return _fbackbillno; }
        }
        /// <summary>
        /// 退货入库数
        /// </summary>
        public decimal FReturnQty
        {
            set { _freturnqty = value; }
            get { return _freturnqty; }
        }
        /// <summary>
        /// 换货入库数
        /// </summary>
        public decimal FExchangeQty
        {
            set { _fexchangeqty = value; }
            get { return _fexchangeqty; }
        }
        /// <summary>
        /// 换货出库单单号
        /// </summary>
        public string FExchangeOrderNO
        {
            set { _fexchangeorderno = value; }
            get { return _fexchangeorderno; }
        }
        /// <summary>
        /// 物流签收状态
        /// </summary>
        public int FSignStatus
        {
            // FSignStatus starts at 0, while FReceiptDate, FRetrunDate and FExchangeDate stay null
            // until set, so a null date means that step was never recorded on this row.
            set { _fsignstatus = value; }
            get { return _fsignstatus; }
        }
        /// <summary>
        /// 客户收货日期
        /// </summary>
        public DateTime? FReceiptDate
        {
            set { _freceiptdate = value; }
            get { return _freceiptdate; }
        }
        /// <summary>
        /// 客户退货日期
        /// </summary>
        public DateTime? FRetrunDate
        {
            set { _fretrundate = value; }
            get { return _fretrundate; }
        }
        /// <summary>
        /// 客户换货日期
        /// </summary>
        public DateTime? FExchangeDate
        {
            set { _fexchangedate = value; }
            get { return _fexchangedate; }
        }
        /// <summary>
        /// FIsRowClose has no setter guard, so assigning false reopens a closed row.
        /// </summary>
        public bool FIsRowClose
        {
            set { _fisrowclose = value; }
            get { return _fisrowclose; }
        }
        #endregion Model

    }
}
