/*
 * Carries one shop trade header with buyer, seller, receiver, payment, fee, timing and status
 * details, plus its order lines in orders. Nearly every value-type field is nullable, so a value
 * that was never supplied stays null instead of becoming 0, false or DateTime.MinValue; only Id
 * and NeedWriteBackState are plain ints. Properties are simple pass-throughs with no validation or
 * cross-field checks, so amounts are stored as given and never recomputed. NeedWriteBackState
 * starts at 0 and is the one field whose values carry documented meanings in this class.
 */
using System;
using System.Collections.Generic;

namespace TaoBao.Model
{
    public class Trade
    {
        private int id;
        private DateTime? endTime;
        private double? buyerCodFee;
        private double? sellerCodFee;
        private double? expressAgency;
        private string sellerNick;
        private string buyerNick;
        private string title;
        private string type;
        private DateTime? createdTime;
        private double? price;
        private int? num;
        private long? tId;
        private string shippingType;
        private string alipayNo;
        private double? payment;
        private double? discountFee;
        private double? adjustFee;
        private string status;
        private bool? isBuyerRate;
        private bool? isSellerRate;
        private string tradeMemo;
        private DateTime? payTime;
        private DateTime? modifyTime;
        private double? totalFee;
        private double? postFee;
        private string buyerAlipayNo;
        private string receiverName;
        private string receiverState;
        private string receiverCity;
        private string receiverDistrict;
        private string receiverAddress;
        private string receiverZip;
        private string receiverMobile;
        private string receiverPhone;
        private DateTime? consignTime;
        private string buyerEmail;
        private double? commissionFee;
        private string sellerAlipayNo;
        private string sellerMobile;
        private string sellerPhone;
        private string sellerName;
        private string sellerEmail;
        private double? availableConfirmFee;
        private bool? hasPostFee;
        private double? receivedPayment;
        private double? codFee;
        private string codStatus;
        private DateTime? timeoutActionTime;
        private int? buyerFlag;
        private int? sellerFlag;
        private long? numiId;
        private string promotion;
        private string invoiceName;
        private string tradeFrom;
        private string alipayURL;
        private string webShopID;
        private string buyer_message;
        /// <summary>
        /// Buyer message text exactly as supplied; it starts null and is stored without trimming or
        /// a length check.
        /// </summary>
        public string Buyer_message
        {
            get { return buyer_message; }
            set { buyer_message = value; }
        }

        /// <summary>
        /// Id is a non-nullable int, so a trade that has not been given one reads 0, unlike TId,
        /// which reads null.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime? EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        /// <summary>
        /// The cash-on-delivery and agency amounts are double?, so null means not supplied while 0
        /// is a real zero; double arithmetic can carry binary rounding, for example 0.1 + 0.2 gives
        /// 0.30000000000000004.
        /// </summary>
        public double? BuyerCodFee
        {
            get { return buyerCodFee; }
            set { buyerCodFee = value; }
        }

        public double? SellerCodFee
        {
            get { return sellerCodFee; }
            set { sellerCodFee = value; }
        }

        public double? ExpressAgency
        {
            get { return expressAgency; }
            set { expressAgency = value; }
        }

        public string SellerNick
        {
            get { return sellerNick; }
            set { sellerNick = value; }
        }

        public string BuyerNick
        {
            get { return buyerNick; }
            set { buyerNick = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public DateTime? CreatedTime
        {
            get { return createdTime; }
            set { createdTime = value; }
        }

        public double? Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// Num is a count kept on the header; it is neither derived from nor checked against the
        /// lines in orders.
        /// </summary>
        public int? Num
        {
            get { return num; }
            set { num = value; }
        }

        /// <summary>
        /// TId stays null until set and is independent of the local Id; this class generates
        /// neither of them.
        /// </summary>
        public long? TId
        {
            get { return tId; }
            set { tId = value; }
        }

        public string ShippingType
        {
            get { return shippingType; }
            set { shippingType = value; }
        }

        public string AlipayNo
        {
            get { return alipayNo; }
            set { alipayNo = value; }
        }

        /// <summary>
        /// Payment, DiscountFee, AdjustFee, TotalFee and PostFee are stored independently and never
        /// recomputed from one another, so changing one leaves the others as they were.
        /// </summary>
        public double? Payment
        {
            get { return payment; }
            set { payment = value; }
        }

        public double? DiscountFee
        {
            get { return discountFee; }
            set { discountFee = value; }
        }

        public double? AdjustFee
        {
            get { return adjustFee; }
            set { adjustFee = value; }
        }

        /// <summary>
        /// Status is free text with no allowed set enforced here; a plain == comparison against it
        /// elsewhere is case-sensitive.
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// IsBuyerRate and IsSellerRate are bool?, giving three states: true, false, or null when
        /// no value was given.
        /// </summary>
        public bool? IsBuyerRate
        {
            get { return isBuyerRate; }
            set { isBuyerRate = value; }
        }

        public bool? IsSellerRate
        {
            get { return isSellerRate; }
            set { isSellerRate = value; }
        }

        public string TradeMemo
        {
            get { return tradeMemo; }
            set { tradeMemo = value; }
        }

        public DateTime? PayTime
        {
            get { return payTime; }
            set { payTime = value; }
        }

        public DateTime? ModifyTime
        {
            get { return modifyTime; }
            set { modifyTime = value; }
        }

        public double? TotalFee
        {
            get { return totalFee; }
            set { totalFee = value; }
        }

        public double? PostFee
        {
            get { return postFee; }
            set { postFee = value; }
        }

        public string BuyerAlipayNo
        {
            get { return buyerAlipayNo; }
            set { buyerAlipayNo = value; }
        }

        /// <summary>
        /// The receiver fields hold the address split into state, city, district, street address
        /// and zip; they are not joined or validated here.
        /// </summary>
        public string ReceiverName
        {
            get { return receiverName; }
            set { receiverName = value; }
        }

        public string ReceiverState
        {
            get { return receiverState; }
            set { receiverState = value; }
        }

        public string ReceiverCity
        {
            get { return receiverCity; }
            set { receiverCity = value; }
        }

        public string ReceiverDistrict
        {
            get { return receiverDistrict; }
            set { receiverDistrict = value; }
        }

        public string ReceiverAddress
        {
            get { return receiverAddress; }
            set { receiverAddress = value; }
        }

        public string ReceiverZip
        {
            get { return receiverZip; }
            set { receiverZip = value; }
        }

        public string ReceiverMobile
        {
            get { return receiverMobile; }
            set { receiverMobile = value; }
        }

        public string ReceiverPhone
        {
            get { return receiverPhone; }
            set { receiverPhone = value; }
        }

        public DateTime? ConsignTime
        {
            get { return consignTime; }
            set { consignTime = value; }
        }

        public string BuyerEmail
        {
            get { return buyerEmail; }
            set { buyerEmail = value; }
        }

        public double? CommissionFee
        {
            get { return commissionFee; }
            set { commissionFee = value; }
        }

        public string SellerAlipayNo
        {
            get { return sellerAlipayNo; }
            set { sellerAlipayNo = value; }
        }

        public string SellerMobile
        {
            get { return sellerMobile; }
            set { sellerMobile = value; }
        }

        public string SellerPhone
        {
            get { return sellerPhone; }
            set { sellerPhone = value; }
        }

        public string SellerName
        {
            get { return sellerName; }
            set { sellerName = value; }
        }

        public string SellerEmail
        {
            get { return sellerEmail; }
            set { sellerEmail = value; }
        }

        public double? AvailableConfirmFee
        {
            get { return availableConfirmFee; }
            set { availableConfirmFee = value; }
        }

        /// <summary>
        /// HasPostFee is set on its own and is not derived from PostFee.
        /// </summary>
        public bool? HasPostFee
        {
            get { return hasPostFee; }
            set { hasPostFee = value; }
        }

        public double? ReceivedPayment
        {
            get { return receivedPayment; }
            set { receivedPayment = value; }
        }

        public double? CodFee
        {
            get { return codFee; }
            set { codFee = value; }
        }

        public string CodStatus
        {
            get { return codStatus; }
            set { codStatus = value; }
        }

        public DateTime? TimeoutActionTime
        {
            get { return timeoutActionTime; }
            set { timeoutActionTime = value; }
        }

        /// <summary>
        /// BuyerFlag and SellerFlag are nullable ints with no meaning attached in this class; any
        /// value, including null, is kept as given.
        /// </summary>
        public int? BuyerFlag
        {
            get { return buyerFlag; }
            set { buyerFlag = value; }
        }

        public int? SellerFlag
        {
            get { return sellerFlag; }
            set { sellerFlag = value; }
        }

        /// <summary>
        /// NumiId is a single long? on the trade header and stays null until set.
        /// </summary>
        public long? NumiId
        {
            get { return numiId; }
            set { numiId = value; }
        }

        public string Promotion
        {
            get { return promotion; }
            set { promotion = value; }
        }

        public string InvoiceName
        {
            get { return invoiceName; }
            set { invoiceName = value; }
        }

        public string TradeFrom
        {
            get { return tradeFrom; }
            set { tradeFrom = value; }
        }

        public string AlipayURL
        {
            get { return alipayURL; }
            set { alipayURL = value; }
        }

        /// <summary>
        /// The public WebshopID property wraps the field spelled webShopID; the different
        /// capitalisation matters only inside this class.
        /// </summary>
        public string WebshopID
        {
            get { return webShopID; }
            set { webShopID = value; }
        }

        /// <summary>
        /// _orders starts as an empty List&lt;WebOrder&gt;, so orders can be read or appended to on
        /// a new Trade without a null check; the setter swaps in the caller's list object itself,
        /// so later changes to that list show through orders.
        /// </summary>
        private List<WebOrder> _orders = new List<WebOrder>();

        public List<WebOrder> orders
        {
            get { return _orders; }
            set { _orders = value; }
        }


        /// <summary>
        /// With no access modifier this field is private, and it starts at 0.
        /// </summary>
        int needWriteBackState = 0;

        /// <summary>
        /// 0 不需要回写
        /// 1 需要回写
        /// 2 回写目标需要判定
        /// </summary>
        public int NeedWriteBackState
        {
            get { return needWriteBackState; }
            // The setter accepts any int; values other than the 0, 1 and 2 documented above are
            // stored as given and not rejected.
            set { needWriteBackState = value; }
        }

        /// <summary>
        /// Seller_Memo is an auto-property, the only member here without a named private field; it
        /// starts null and is distinct from TradeMemo.
        /// </summary>
        public String Seller_Memo { get; set; }
    }
}
