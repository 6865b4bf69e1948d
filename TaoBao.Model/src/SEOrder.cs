/*
 * Holds one sales-order header as a mutable set of values. Each private field is returned and
 * assigned unchanged through a matching get/set property, with no checks, conversions or rules
 * between fields, so readers get back exactly what a caller assigned. Most members are nullable,
 * so null means never assigned; InterID is a plain int and starts at 0 instead. Bookkeeping
 * fields, recipient and address fields, shop fields and Tid with ModifyTime all sit on the same
 * instance, so one object carries all of them together.
 */
using System;

namespace TaoBao.Model
{
    public class SEOrder
    {
        /// <summary>
        /// The only non-nullable numeric field in the class, so a new instance reports 0 rather
        /// than null, and 0 alone can't show whether InterID was ever assigned.
        /// </summary>
        private int interID;
        private string billNo;
        private string brNo;
        private string tranType;
        /// <summary>
        /// A nullable bool has three states, so test it as Cancellation == true; reading .Value or
        /// casting to bool while it is null throws InvalidOperationException.
        /// </summary>
        private bool? cancellation;
        /// <summary>
        /// A plain nullable int with no range or enum check, so any int, negative ones included, is
        /// stored as given.
        /// </summary>
        private int? status;
        private bool? discountType;
        /// <summary>
        /// Kept as assigned, including its DateTimeKind (Local, Utc or Unspecified); no conversion
        /// happens here.
        /// </summary>
        private DateTime? date;
        private int? custID;
        private int? saleStyle;
        private string fetchStyle;
        private int? currencyID;
        private string fetchAdd;
        private DateTime? fetchDate;
        private int? mangerID;
        private int? deptID;
        private int? empID;
        private int? billerID;
        private int? settleID;
        /// <summary>
        /// Stored as double, so a rate such as 0.1 is held in binary floating point and may not be
        /// exactly equal to the decimal figure it came from.
        /// </summary>
        private double? exchangeRate;
        private string pOOrdBillNo;
        private int? relateBrID;
        private double? transitAheadTime;
        private int? import;
        private int? selTranType;
        private int? brID;
        private DateTime? settleDate;
        private string explanation;
        private int? areaPS;
        private int? manageType;
        private int? sysStatus;
        private string validaterName;
        private string consignee;
        private string versionNo;
        private DateTime? changeDate;
        private int? changeUser;
        private string changeCauses;
        private int? changeMark;
        private string recipient;
        /// <summary>
        /// Starts as null, not 0; in C# null + 1 is still null, so code that counts prints must
        /// replace null with 0 first, for example (PrintCount ?? 0) + 1 gives 1.
        /// </summary>
        private int? printCount;
        private string recipientMobilePhoneNumber;
        private string recipientPhoneNumber;
        private string recipientProvince;
        private string recipientCity;
        private string recipientDistrict;
        private string zipCode;
        private string postType;
        private string webShopID;
        private string webShopName;
        private string wdOrderBillNo;
        /// <summary>
        /// Three-state like Cancellation: null, false and true are all distinct, so a false check
        /// must be written IsSynchronous == false to leave null out.
        /// </summary>
        private bool? isSynchronous;
        private int? sourceType;
        /// <summary>
        /// The only 64-bit number in the class; a value above int.MaxValue (2147483647) fits here,
        /// but narrowing it to int would not hold it.
        /// </summary>
        private long? tid;
        private DateTime? modifyTime;
        /// <summary>
        /// Backs the Buyermessage property below, whose name keeps the lower-case m; code that
        /// looks members up by name as text must use that exact spelling.
        /// </summary>
        private string buyermessage;

        public string Buyermessage
        {
            get { return buyermessage; }
            set { buyermessage = value; }
        }

        public int InterID
        {
            get { return interID; }
            set { interID = value; }
        }

        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }

        public string BrNo
        {
            get { return brNo; }
            set { brNo = value; }
        }

        public string TranType
        {
            get { return tranType; }
            set { tranType = value; }
        }

        public bool? Cancellation
        {
            get { return cancellation; }
            set { cancellation = value; }
        }

        public int? Status
        {
            get { return status; }
            set { status = value; }
        }

        public bool? DiscountType
        {
            get { return discountType; }
            set { discountType = value; }
        }

        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        public int? CustID
        {
            get { return custID; }
            set { custID = value; }
        }

        public int? SaleStyle
        {
            get { return saleStyle; }
            set { saleStyle = value; }
        }

        public string FetchStyle
        {
            get { return fetchStyle; }
            set { fetchStyle = value; }
        }

        public int? CurrencyID
        {
            get { return currencyID; }
            set { currencyID = value; }
        }

        public string FetchAdd
        {
            get { return fetchAdd; }
            set { fetchAdd = value; }
        }

        public DateTime? FetchDate
        {
            get { return fetchDate; }
            set { fetchDate = value; }
        }

        public int? MangerID
        {
            get { return mangerID; }
            set { mangerID = value; }
        }

        public int? DeptID
        {
            get { return deptID; }
            set { deptID = value; }
        }

        public int? EmpID
        {
            get { return empID; }
            set { empID = value; }
        }

        public int? BillerID
        {
            get { return billerID; }
            set { billerID = value; }
        }

        public int? SettleID
        {
            get { return settleID; }
            set { settleID = value; }
        }

        public double? ExchangeRate
        {
            get { return exchangeRate; }
            set { exchangeRate = value; }
        }

        public string POOrdBillNo
        {
            get { return pOOrdBillNo; }
            set { pOOrdBillNo = value; }
        }

        public int? RelateBrID
        {
            get { return relateBrID; }
            set { relateBrID = value; }
        }

        public double? TransitAheadTime
        {
            get { return transitAheadTime; }
            set { transitAheadTime = value; }
        }

        public int? Import
        {
            get { return import; }
            set { import = value; }
        }

        public int? SelTranType
        {
            get { return selTranType; }
            set { selTranType = value; }
        }

        public int? BrID
        {
            get { return brID; }
            set { brID = value; }
        }

        public DateTime? SettleDate
        {
            get { return settleDate; }
            set { settleDate = value; }
        }

        public string Explanation
        {
            get { return explanation; }
            set { explanation = value; }
        }


        public int? AreaPS
        {
            get { return areaPS; }
            set { areaPS = value; }
        }

        public int? ManageType
        {
            get { return manageType; }
            set { manageType = value; }
        }

        public int? SysStatus
        {
            get { return sysStatus; }
            set { sysStatus = value; }
        }


        public string ValidaterName
        {
            get { return validaterName; }
            set { validaterName = value; }
        }

        public string Consignee
        {
            get { return consignee; }
            set { consignee = value; }
        }

        public string VersionNo
        {
            get { return versionNo; }
            set { versionNo = value; }
        }

        public DateTime? ChangeDate
        {
            get { return changeDate; }
            set { changeDate = value; }
        }

        public int? ChangeUser
        {
            get { return changeUser; }
            set { changeUser = value; }
        }

        public string ChangeCauses
        {
            get { return changeCauses; }
            set { changeCauses = value; }
        }

        public int? ChangeMark
        {
            get { return changeMark; }
            set { changeMark = value; }
        }


        public string Recipient
        {
            get { return recipient; }
            set { recipient = value; }
        }

        public int? PrintCount
        {
            get { return printCount; }
            set { printCount = value; }
        }

        public string RecipientMobilePhoneNumber
        {
            get { return recipientMobilePhoneNumber; }
            set { recipientMobilePhoneNumber = value; }
        }

        public string RecipientPhoneNumber
        {
            get { return recipientPhoneNumber; }
            set { recipientPhoneNumber = value; }
        }

        public string RecipientProvince
        {
            get { return recipientProvince; }
            set { recipientProvince = value; }
        }

        public string RecipientCity
        {
            get { return recipientCity; }
            set { recipientCity = value; }
        }

        public string RecipientDistrict
        {
            get { return recipientDistrict; }
            set { recipientDistrict = value; }
        }

        public string ZipCode
        {
            get { return zipCode; }
            set { zipCode = value; }
        }

        public string PostType
        {
            get { return postType; }
            set { postType = value; }
        }

        public string WebShopID
        {
            get { return webShopID; }
            set { webShopID = value; }
        }

        public string WebShopName
        {
            get { return webShopName; }
            set { webShopName = value; }
        }

        public string WdOrderBillNo
        {
            get { return wdOrderBillNo; }
            set { wdOrderBillNo = value; }
        }

        public bool? IsSynchronous
        {
            get { return isSynchronous; }
            set { isSynchronous = value; }
        }

        public int? SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        /// <summary>
        /// Returns null until assigned; comparing Tid == 5 on a null value gives false rather than
        /// throwing.
        /// </summary>
        public long? Tid
        {
            get { return tid; }
            set { tid = value; }
        }

        /// <summary>
        /// Kept exactly as assigned; nothing in the class updates it when other properties change.
        /// </summary>
        public DateTime? ModifyTime
        {
            get { return modifyTime; }
            set { modifyTime = value; }
        }

        /// <summary>
        /// An auto-property, so unlike every other member here it has no named private field;
        /// String is the same type as string.
        /// </summary>
        public String SellerMemo { get; set; }


    }
}
