/*
 * Maps PropValue to tn_propvalue keyed by PropValueID, with an optional link through ItemPropID to
 * an ItemProp whose PropValues collection holds it.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    class PropValueConfiguration : EntityTypeConfiguration<PropValue>
	{
        public PropValueConfiguration()
        {

            this.ToTable("tn_propvalue");

			// 设定主键方式
			this.HasKey(p => p.PropValueID);

			// 多方设定关联关系
			this.HasOptional(p => p.ItemProp).WithMany(l => l.PropValues).HasForeignKey(s => s.ItemPropID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.ModifiedTime).HasColumnType("varchar").HasMaxLength(25);
			this.Property(p => p.ModifiedType).HasColumnType("varchar").HasMaxLength(30);
			// Name, NameAlias and PropName set only a length of 60, so they keep the default
			// string type (nvarchar on SQL Server) rather than varchar.
			this.Property(p => p.Name).HasMaxLength(60);
			this.Property(p => p.NameAlias).HasMaxLength(60);
			this.Property(p => p.PropName).HasMaxLength(60);
			this.Property(p => p.Status).HasColumnType("varchar").HasMaxLength(10);
        }
	}
}
