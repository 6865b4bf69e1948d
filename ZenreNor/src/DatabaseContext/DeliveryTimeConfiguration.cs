/*
 * Fluent mapping of DeliveryTime onto table tn_deliverytime, keyed by DeliveryTimeID;
 * DeliveryTime_ becomes varchar(25), DeliveryTimeType and NeedDeliveryTime varchar(10), and other
 * properties keep default mappings.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class DeliveryTimeConfiguration : EntityTypeConfiguration<DeliveryTime>
    {
        public DeliveryTimeConfiguration()
        {
            ToTable("tn_deliverytime");
            HasKey(p => p.DeliveryTimeID);
            Property(p => p.DeliveryTime_).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.DeliveryTimeType).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.NeedDeliveryTime).HasColumnType("varchar").HasMaxLength(10);
        }
    }
}
