/*
 * Maps NetShop to tn_netshop, the record an Item links to through its optional NetShopID column.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class NetShopConfiguration : EntityTypeConfiguration<NetShop>
    {
        public NetShopConfiguration()
        {
            ToTable("tn_netshop");
            HasKey(p => p.NetShopID);
            // fguid is non-Unicode text of up to 130 characters, while the other shop fields are
            // Unicode strings.
            Property(p => p.fguid).HasColumnType("varchar").HasMaxLength(130);
            Property(p => p.fnick).HasMaxLength(125);
            Property(p => p.fshopName).HasMaxLength(125);
            Property(p => p.fshopTypeName).HasMaxLength(30);
            Property(p => p.ftypenamezhcn).HasMaxLength(255);
            Property(p => p.fremark).HasMaxLength(255);
        }
    }
}
