/*
 * Maps PaimaiInfo to tn_paimaiinfo with key PaimaiInfoID; it has no relationship here, and only
 * Reserve gets a column type, varchar(255).
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    class PaimaiInfoConfiguration : EntityTypeConfiguration<PaimaiInfo>
	{
        public PaimaiInfoConfiguration()
        {

            this.ToTable("tn_paimaiinfo");

			// 设定主键方式
			this.HasKey(p => p.PaimaiInfoID);

			// 设定字段和数据库类型的对应关系
			this.Property(p => p.Reserve).HasColumnType("varchar").HasMaxLength(255);
        }
	}
}
