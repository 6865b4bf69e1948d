/*
 * Maps SystemProfile to tn_systemprofile keyed by SystemProfileID, with FCategory and FKey as
 * varchar(30) and FValue and FDescription as default-type strings of up to 255.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    public class SystemProfileConfiguration : EntityTypeConfiguration<SystemProfile>
	{
        public SystemProfileConfiguration()
        {

            this.ToTable("tn_systemprofile");

			// 设定主键方式
			this.HasKey(p => p.SystemProfileID);

			// 设定字段和数据库类型的对应关系
			this.Property(p => p.FCategory).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.FKey).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.FValue).HasMaxLength(255);
            this.Property(p => p.FDescription).HasMaxLength(255);
        }
	}
}
