/*
 * Maps PropImg to tn_propimg keyed by PropImgID; a row may belong through ItemID to one Item and
 * appear in that Item's PropImgs collection. Created, Properties and Url all become varchar
 * columns.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    class PropImgConfiguration : EntityTypeConfiguration<PropImg>
	{
        public PropImgConfiguration()
        {

            this.ToTable("tn_propimg");

			// 设定主键方式
			this.HasKey(p => p.PropImgID);

			// 多方设定关联关系
			this.HasOptional(p => p.Item).WithMany(l => l.PropImgs).HasForeignKey(s => s.ItemID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.Properties).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Url).HasColumnType("varchar").HasMaxLength(255);
        }
	}
}
