/*
 * Holds one order line as a mutable set of values, each private field stored and returned
 * unchanged through a get/set property. Id and Index are plain ints that start at 0; every other
 * number, date and flag is nullable and starts as null. The money fields are separate doubles with
 * no rule tying them together, so totals only agree if the caller sets them consistently. NumIId,
 * RefundID, OID and TradeId are 64-bit, so values beyond int range fit in them.
 */
using System;

namespace TaoBao.Model
{
    public class WebOrder
    {
         private int id;
        private long? numIId;
        private string outerIID;
        private int? cId;
        /// <summary>
        /// TotalFee, DiscountFee, AdjustFee and Payment are independent: setting TotalFee 100 and
        /// DiscountFee 10 leaves Payment null until assigned, rather than producing 90.
        /// </summary>
        private double? totalFee;
        private double? discountFee;
        private double? adjustFee;
        private double? payment;
        private string skuId;
        private string outerSkuId;
        private string skuProperties;
        private string itemMealName;
        /// <summary>
        /// Num is int? and Price is double?, so Num * Price is lifted: Num 2 with Price 9.5 gives
        /// 19.0, but null in either gives null.
        /// </summary>
        private int? num;
        private string title;
        private double? price;
        private string sellerNick;
        private string buyerNick;
        private string sellerType;
        private string type;
        private DateTime? createdTime;
        private string refundStatus;
        private long? refundID;
        /// <summary>
        /// A 64-bit nullable id kept separate from TradeId; nothing links the two values.
        /// </summary>
        private long? oID;
        /// <summary>
        /// Status here is text, not a number, so == compares it case-sensitively and ordinally;
        /// values differing only in case are different.
        /// </summary>
        private string status;
        /// <summary>
        /// Despite holding a time, it is only stored; nothing in the class acts when this time
        /// passes.
        /// </summary>
        private DateTime? timeoutAction;
        private bool? isBuyerRate;
        private bool? isSellerRate;
        private DateTime? modifyTime;
        private bool? overSold;
        /// <summary>
        /// Non-nullable like Id, so both read 0 on a new instance, and neither alone shows whether
        /// it was assigned.
        /// </summary>
        private int index;
        private long? tradeId;


        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public long? NumIId
        {
            get { return numIId; }
            set { numIId = value; }
        }

        public string OuterIID
        {
            get { return outerIID; }
            set { outerIID = value; }
        }

        public int? CId
        {
            get { return cId; }
            set { cId = value; }
        }

        public double? TotalFee
        {
            get { return totalFee; }
            set { totalFee = value; }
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

        public double? Payment
        {
            get { return payment; }
            set { payment = value; }
        }

        public string SkuId
        {
            get { return skuId; }
            set { skuId = value; }
        }

        public string OuterSkuId
        {
            get { return outerSkuId; }
            set { outerSkuId = value; }
        }

        public string SkuProperties
        {
            get { return skuProperties; }
            set { skuProperties = value; }
        }

        public string ItemMealName
        {
            get { return itemMealName; }
            set { itemMealName = value; }
        }

        public int? Num
        {
            get { return num; }
            set { num = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public double? Price
        {
            get { return price; }
            set { price = value; }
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

        public string SellerType
        {
            get { return sellerType; }
            set { sellerType = value; }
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

        public string RefundStatus
        {
            get { return refundStatus; }
            set { refundStatus = value; }
        }

        public long? RefundID
        {
            get { return refundID; }
            set { refundID = value; }
        }

        public long? OID
        {
            get { return oID; }
            set { oID = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime? TimeoutAction
        {
            get { return timeoutAction; }
            set { timeoutAction = value; }
        }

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

        public DateTime? ModifyTime
        {
            get { return modifyTime; }
            set { modifyTime = value; }
        }

        /// <summary>
        /// Three-state: null, false and true are distinct, so test it as OverSold == true.
        /// </summary>
        public bool? OverSold
        {
            get { return overSold; }
            set { overSold = value; }
        }

        public long? TradeId
        {
            get { return tradeId; }
            set { tradeId = value; }
        }
    }
}
