/*
 * Maps Sku to tn_sku keyed by SkuID, with an optional link through ItemID to an Item's Skus
 * collection; its text fields become varchar except Properties and PropertiesName.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    class SkuConfiguration : EntityTypeConfiguration<Sku>
	{
        public SkuConfiguration()
        {

            this.ToTable("tn_sku");

			// 设定主键方式
			this.HasKey(p => p.SkuID);

			// 多方设定关联关系
			this.HasOptional(p => p.Item).WithMany(l => l.Skus).HasForeignKey(s => s.ItemID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.Iid).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.Modified).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.OuterId).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.Price).HasColumnType("varchar").HasMaxLength(10);
			// These two set only a length of 255, so they keep the provider's default string type
			// (nvarchar on SQL Server).
			this.Property(p => p.Properties).HasMaxLength(255);
			this.Property(p => p.PropertiesName).HasMaxLength(255);
			this.Property(p => p.Status).HasColumnType("varchar").HasMaxLength(10);
        }
	}
}
