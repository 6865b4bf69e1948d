/*
 * Maps UpdateProcInfo to tn_updateprocinfo, keyed by UpdateProcInfoID, with an optional NetShop
 * held in a NetShopID column that has no property, and RunType as non-Unicode text of at most 30
 * characters.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    /// <summary>
    /// UpdateProcInfo表配置
    /// </summary>
    public class UpdateProcInfoConfiguration : EntityTypeConfiguration<UpdateProcInfo>
    {
        public UpdateProcInfoConfiguration()
        {
            //主键
            this.ToTable("tn_updateprocinfo");
            this.HasKey(p => p.UpdateProcInfoID);
            this.HasOptional(p => p.NetShop).WithMany().Map(c => c.MapKey("NetShopID"));
            this.Property(p => p.RunType).HasColumnType("varchar").HasMaxLength(30);
        }
    }
}
