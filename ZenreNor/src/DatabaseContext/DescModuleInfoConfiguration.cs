/*
 * Fluent mapping of DescModuleInfo onto tn_descmoduleinfo, keyed by DescModuleInfoID, with
 * AnchorModuleIds as varchar(255) and Type as varchar(10).
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class DescModuleInfoConfiguration : EntityTypeConfiguration<DescModuleInfo>
    {
        public DescModuleInfoConfiguration()
        {
            ToTable("tn_descmoduleinfo");
            HasKey(p => p.DescModuleInfoID);
            Property(p => p.AnchorModuleIds).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.Type).HasColumnType("varchar").HasMaxLength(10);
        }
    }
}
