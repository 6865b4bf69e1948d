/*
 * Holds one sales-order line as a mutable set of values, each exposed through a get/set property
 * that stores and returns the value unchanged. InterID and EntryID are the only non-nullable ints
 * and start at 0; every other number, date and flag is nullable and starts as null. No property is
 * computed from another, so quantities, prices, tax and amounts only agree if the caller sets them
 * that way. TaxRate is the one property without its own storage: it reads and writes discountRate.
 */
using System;

namespace TaoBao.Model
{
    public class SEOrderEntry
    {
        /// <summary>
        /// Together with entryID, the only non-nullable field; both read 0 on a new instance, so 0
        /// doesn't show whether a value was assigned.
        /// </summary>
        private int interID;
        private int entryID;
        private string brNo;
        private int? mapNumber;
        private string mapName;
        /// <summary>
        /// A 64-bit nullable id; values above 2147483647 fit here but not in the int-typed fields
        /// around it.
        /// </summary>
        private long? itemID;
        private string olShopItemName;
        private int? axPropID;
        /// <summary>
        /// Quantities are double?, so arithmetic on them is lifted: Qty 3 times AuxPrice null gives
        /// null, not 0, and the null carries on into any total built from it.
        /// </summary>
        private double? qty;
        private int? unitID;
        private double? auxQty;
        private double? secCoefficient;
        private double? secQty;
        private double? auxPrice;
        private double? auxTaxPrice;
        /// <summary>
        /// Not derived from Qty and AuxPrice; with Qty 2 and AuxPrice 5 set, Amount still reads
        /// null until assigned.
        /// </summary>
        private double? amount;
        /// <summary>
        /// Cess has its own field, separate from TaxRate; setting one leaves the other unchanged.
        /// </summary>
        private double? cess;
        private double? uniDiscount;
        private double? taxAmount;
        private double? auxPriceDiscount;
        private double? taxAmt;
        private double? allAmount;
        private double? tranLeadTime;
        private int? inForecast;
        private DateTime? date;
        private string note;
        private int? planMode;
        private string mtoNo;
        private int? bomInterID;
        private int? costObjectID;
        private DateTime? adviceConsignDate;
        private int? atpDeduct;
        private int? lockFlag;
        private string contractBillNo;
        private int? contractInterID;
        private int? contractEntryID;
        private double? auxQtyInvoice;
        private double? auxStockQty;
        private double? secInvoiceQty;
        private double? qtyInvoice;
        private double? secCommitInstall;
        private double? commitInstall;
        private double? auxCommitInstall;
        private double? allStdAmount;
        private int? mrpLockFlag;
        private int? haveMrp;
        private double? receiveAmountForCommit;
        private string orderBillNo;
        private int? orderEntryID;
        private long? oid;
        private DateTime? modifyTime;

        public int InterID
        {
            get { return interID; }
            set { interID = value; }
        }

        public int EntryID
        {
            get { return entryID; }
            set { entryID = value; }
        }

        public string BrNo
        {
            get { return brNo; }
            set { brNo = value; }
        }

        public int? MapNumber
        {
            get { return mapNumber; }
            set { mapNumber = value; }
        }

        public string MapName
        {
            get { return mapName; }
            set { mapName = value; }
        }

         public long? ItemID
        {
            get { return itemID; }
            set { itemID = value; }
        }

        public string OlShopItemName
        {
            get { return olShopItemName; }
            set { olShopItemName = value; }
        }

        public int? AxPropID
        {
            get { return axPropID; }
            set { axPropID = value; }
        }

        public double? Qty
        {
            get { return qty; }
            set { qty = value; }
        }

        public int? UnitID
        {
            get { return unitID; }
            set { unitID = value; }
        }

        public double? AuxQty
        {
            get { return auxQty; }
            set { auxQty = value; }
        }

        public double? SecCoefficient
        {
            get { return secCoefficient; }
            set { secCoefficient = value; }
        }

        public double? SecQty
        {
            get { return secQty; }
            set { secQty = value; }
        }

        public double? AuxPrice
        {
            get { return auxPrice; }
            set { auxPrice = value; }
        }

        public double? AuxTaxPrice
        {
            get { return auxTaxPrice; }
            set { auxTaxPrice = value; }
        }

        public double? Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public double? Cess
        {
            get { return cess; }
            set { cess = value; }
        }

        /// <summary>
        /// Has no field of its own: it reads and writes the discountRate auto-property, so
        /// assigning TaxRate = 0.13 makes discountRate read 0.13 too, and the reverse holds.
        /// </summary>
        public double? TaxRate
        {
            get { return this.discountRate; }
            set { this.discountRate = value; }
        }

        /// <summary>
        /// A public auto-property that both stands on its own and serves as the storage for
        /// TaxRate; code setting both keeps whichever was assigned last.
        /// </summary>
        public double? discountRate { get; set; }

        /// <summary>
        /// Independent of discountRate and TaxRate; no discount value is derived from another.
        /// </summary>
        public double? UniDiscount
        {
            get { return uniDiscount; }
            set { uniDiscount = value; }
        }

        public double? TaxAmount
        {
            get { return taxAmount; }
            set { taxAmount = value; }
        }

        public double? AuxPriceDiscount
        {
            get { return auxPriceDiscount; }
            set { auxPriceDiscount = value; }
        }

        public double? TaxAmt
        {
            get { return taxAmt; }
            set { taxAmt = value; }
        }

        /// <summary>
        /// Not computed from Amount and TaxAmount: Amount 100 and TaxAmount 13 leave AllAmount null
        /// until it is assigned.
        /// </summary>
        public double? AllAmount
        {
            get { return allAmount; }
            set { allAmount = value; }
        }

        public double? TranLeadTime
        {
            get { return tranLeadTime; }
            set { tranLeadTime = value; }
        }

        public int? InForecast
        {
            get { return inForecast; }
            set { inForecast = value; }
        }

        /// <summary>
        /// Kept as assigned, DateTimeKind included; there is no conversion or default date.
        /// </summary>
        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        public int? PlanMode
        {
            get { return planMode; }
            set { planMode = value; }
        }

        public string MtoNo
        {
            get { return mtoNo; }
            set { mtoNo = value; }
        }

        public int? BomInterID
        {
            get { return bomInterID; }
            set { bomInterID = value; }
        }

        public int? CostObjectID
        {
            get { return costObjectID; }
            set { costObjectID = value; }
        }

        public DateTime? AdviceConsignDate
        {
            get { return adviceConsignDate; }
            set { adviceConsignDate = value; }
        }

        public int? AtpDeduct
        {
            get { return atpDeduct; }
            set { atpDeduct = value; }
        }

        /// <summary>
        /// Nullable int rather than bool, so any int is accepted and null means never set; there is
        /// no fixed set of flag values here.
        /// </summary>
        public int? LockFlag
        {
            get { return lockFlag; }
            set { lockFlag = value; }
        }

        public string ContractBillNo
        {
            get { return contractBillNo; }
            set { contractBillNo = value; }
        }

        public int? ContractInterID
        {
            get { return contractInterID; }
            set { contractInterID = value; }
        }

        public int? ContractEntryID
        {
            get { return contractEntryID; }
            set { contractEntryID = value; }
        }

        public double? AuxQtyInvoice
        {
            get { return auxQtyInvoice; }
            set { auxQtyInvoice = value; }
        }

        public double? AuxStockQty
        {
            get { return auxStockQty; }
            set { auxStockQty = value; }
        }

        public double? SecInvoiceQty {
            get { return secInvoiceQty; }
            set { secInvoiceQty = value; }
        }

        public double? QtyInvoice
        {
            get { return qtyInvoice; }
            set { qtyInvoice = value; }
        }

        public double? SecCommitInstall
        {
            get { return secCommitInstall; }
            set { secCommitInstall = value; }
        }

        public double? CommitInstall
        {
            get { return commitInstall; }
            set { commitInstall = value; }
        }

        public double? AuxCommitInstall
        {
            get { return auxCommitInstall; }
            set { auxCommitInstall = value; }
        }

        public double? AllStdAmount
        {
            get { return allStdAmount; }
            set { allStdAmount = value; }
        }

        public int? MrpLockFlag
        {
            get { return mrpLockFlag; }
            set { mrpLockFlag = value; }
        }

        public int? HaveMrp
        {
            get { return haveMrp; }
            set { haveMrp = value; }
        }

        public double? ReceiveAmountForCommit
        {
            get { return receiveAmountForCommit; }
            set { receiveAmountForCommit = value; }
        }

        public string OrderBillNo
        {
            get { return orderBillNo; }
            set { orderBillNo = value; }
        }

        public int? OrderEntryID
        {
            get { return orderEntryID; }
            set { orderEntryID = value; }
        }

        /// <summary>
        /// A 64-bit nullable id, like ItemID; values beyond int range fit here.
        /// </summary>
        public long? Oid
        {
            get { return oid; }
            set { oid = value; }
        }

        /// <summary>
        /// Not touched by any setter in the class; it changes only when assigned directly.
        /// </summary>
        public DateTime? ModifyTime
        {
            get { return modifyTime; }
            set { modifyTime = value; }
        }


    }
}
