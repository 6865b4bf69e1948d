/*
 * Maps the Trade entity onto the tn_trade table for Entity Framework code-first, setting its key,
 * an optional link to a NetShop, and the SQL type and length of each string column. The
 * constructor does all the work, and it takes effect only once the configuration is added to a
 * model builder. Most columns are set to non-Unicode varchar. The ones given only a length keep
 * the default Unicode type. Fee and time values are kept as text, not as numeric or date columns.
 */
using System;
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    /// <summary>
    /// Trade表配置
    /// </summary>
    class TradeConfiguration : EntityTypeConfiguration<Trade>
    {
        public TradeConfiguration()
        {
            //主键
            this.ToTable("tn_trade");
            // TradeID alone is the primary key, so no two rows may share it and a context's Find
            // looks trades up by this value only.
            this.HasKey(p => p.TradeID);
            // The link is optional, so NetShopID is a nullable column and a trade may have no
            // shop. WithMany() without an argument gives NetShop no collection of trades. MapKey
            // names the foreign key column without a matching property on Trade, so the key is set
            // only through the NetShop navigation.
            this.HasOptional(p => p.NetShop).WithMany().Map(c => c.MapKey("NetShopID"));

            // varchar replaces the default Unicode nvarchar for these columns. A 10-character fee
            // text such as 1234567.89 fits here, while an 11-character one fails Entity
            // Framework's length validation on SaveChanges.
            this.Property(p => p.AdjustFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.AlipayNo).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.AlipayUrl).HasColumnType("varchar").HasMaxLength(255);
            // With no column type, this and every other column given only a length stays Unicode,
            // so it can hold non-Latin text such as Chinese; the limit counts characters.
            this.Property(p => p.AlipayWarnMsg).HasMaxLength(30);
            this.Property(p => p.AreaId).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.AvailableConfirmFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.BuyerAlipayNo).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.BuyerArea).HasMaxLength(30);
            this.Property(p => p.BuyerCodFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.BuyerEmail).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.BuyerMemo).HasMaxLength(125);
            this.Property(p => p.BuyerMessage).HasMaxLength(125);
            this.Property(p => p.BuyerNick).HasMaxLength(60);
            this.Property(p => p.CodFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.CodStatus).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.CommissionFee).HasColumnType("varchar").HasMaxLength(10);
            // Time fields are text of at most 25 characters, so ordering or comparing them in a
            // query compares strings, not dates.
            this.Property(p => p.ConsignTime).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.CreditCardFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.DiscountFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.EndTime).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.ExpressAgencyFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.Iid).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.InvoiceName).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.LgAging).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.LgAgingType).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.Modified).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.NutFeature).HasColumnType("varchar").HasMaxLength(125);
            this.Property(p => p.PayTime).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.Payment).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.PicPath).HasColumnType("varchar").HasMaxLength(255);
            this.Property(p => p.PostFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.Price).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.Promotion).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.ReceivedPayment).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.ReceiverAddress).HasMaxLength(255);
            this.Property(p => p.ReceiverCity).HasMaxLength(30);
            this.Property(p => p.ReceiverDistrict).HasMaxLength(255);
            this.Property(p => p.ReceiverMobile).HasColumnType("varchar").HasMaxLength(20);
            this.Property(p => p.ReceiverName).HasMaxLength(30);
            this.Property(p => p.ReceiverPhone).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.ReceiverState).HasMaxLength(30);
            this.Property(p => p.ReceiverZip).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.SellerAlipayNo).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.SellerCodFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.SellerEmail).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.SellerMemo).HasMaxLength(255);
            this.Property(p => p.SellerMobile).HasColumnType("varchar").HasMaxLength(20);
            this.Property(p => p.SellerName).HasMaxLength(30);
            this.Property(p => p.SellerNick).HasMaxLength(60);
            this.Property(p => p.SellerPhone).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.ShippingType).HasColumnType("varchar").HasMaxLength(30);
            // ntext is an unbounded Unicode type, so this column alone gets no maximum length.
            this.Property(p => p.Snapshot).HasColumnType("ntext");
            this.Property(p => p.SnapshotUrl).HasColumnType("varchar").HasMaxLength(255);
            this.Property(p => p.Status).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.Tid).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.TimeoutActionTime).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.Title).HasMaxLength(125);
            this.Property(p => p.TotalFee).HasColumnType("varchar").HasMaxLength(10);
            this.Property(p => p.TradeFrom).HasMaxLength(125);
            this.Property(p => p.TradeMemo).HasMaxLength(255);
            this.Property(p => p.Type).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.YfxFee).HasColumnType("varchar").HasMaxLength(10);
            // A change to any length here must be matched in the existing tn_trade column, or
            // values accepted by the model may be cut or rejected by the database.
            this.Property(p => p.YfxId).HasColumnType("varchar").HasMaxLength(30);
        }
    }
}
