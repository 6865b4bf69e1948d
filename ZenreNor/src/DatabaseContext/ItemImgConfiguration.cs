/*
 * Maps ItemImg to tn_itemimg and ties each image to at most one Item.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    class ItemImgConfiguration : EntityTypeConfiguration<ItemImg>
    {
        public ItemImgConfiguration()
        {
            ToTable("tn_itemimg");
            HasKey(p => p.ItemImgID);
            // ItemID is the foreign key that fills the Item's ItemImgs collection. Because the
            // link is optional, an image row may have no item.
            HasOptional(p => p.Item).WithMany(l => l.ItemImgs).HasForeignKey(s => s.ItemID);
            Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.Url).HasColumnType("varchar").HasMaxLength(255);
        }
    }
}
