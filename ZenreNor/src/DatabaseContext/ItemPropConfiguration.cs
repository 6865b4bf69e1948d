/*
 * Maps ItemProp to tn_itemprop with key ItemPropID and bounded column lengths. It defines no
 * relationships to other entities.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class ItemPropConfiguration : EntityTypeConfiguration<ItemProp>
    {
        public ItemPropConfiguration()
        {
            ToTable("tn_itemprop");
            HasKey(p => p.ItemPropID);

            Property(p => p.ChildTemplate).HasColumnType("varchar").HasMaxLength(255);
            // ModifiedTime is a 25-character string, like the timestamps on Item, rather than a
            // date column.
            Property(p => p.ModifiedTime).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.ModifiedType).HasColumnType("varchar").HasMaxLength(30);
            Property(p => p.Name).HasMaxLength(125);
            Property(p => p.Status).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.Type).HasColumnType("varchar").HasMaxLength(30);
        }
    }
}
