/*
 * Maps the Order entity onto the tn_order table for Entity Framework: its key is OrderID, each
 * order may point through TradeID to one Trade whose Orders collection holds it, and string
 * columns get fixed types and lengths. OrderDbContext.OnModelCreating registers an instance, so
 * these rules take effect when the model is first built.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    public class OrderConfiguration : EntityTypeConfiguration<Order>
	{
        public OrderConfiguration()
        {

            // The table name is used both when CreateDatabaseIfNotExists builds the schema and by
            // every query, so renaming it points the entity at a different table.
            this.ToTable("tn_order");

			// 设定主键方式
			this.HasKey(p => p.OrderID);

			// 多方设定关联关系
			this.HasOptional(p => p.Trade).WithMany(l => l.Orders).HasForeignKey(s => s.TradeID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.AdjustFee).HasColumnType("varchar").HasMaxLength(10);
			// BuyerNick, ItemMealName, SellerNick and Title set only a length, so they keep the
			// provider's default string type (nvarchar on SQL Server), unlike the varchar columns
			// around them.
			this.Property(p => p.BuyerNick).HasMaxLength(60);
			this.Property(p => p.DiscountFee).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.EndTime).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.Iid).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.ItemMealName).HasMaxLength(255);
			this.Property(p => p.Modified).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.OrderFrom).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.OuterIid).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.OuterSkuId).HasColumnType("varchar").HasMaxLength(125);
			this.Property(p => p.Payment).HasColumnType("varchar").HasMaxLength(125);
			this.Property(p => p.PicPath).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Price).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.RefundStatus).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.SellerNick).HasMaxLength(60);
			this.Property(p => p.SellerType).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.SkuId).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.SkuPropertiesName).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Snapshot).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.SnapshotUrl).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Status).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.TimeoutActionTime).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.Title).HasMaxLength(60);
			this.Property(p => p.TotalFee).HasColumnType("varchar").HasMaxLength(10);
        }
	}
}
