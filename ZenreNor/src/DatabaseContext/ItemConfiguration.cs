/*
 * Maps the Item entity to tn_item: its key, seven optional links to detail records, and the type
 * and length of each scalar column. Each link is stored as a nullable foreign-key column in
 * tn_item, named here rather than exposed as a property on Item. The related types get no
 * collection pointing back to Item. The image collection on Item is configured from the ItemImg
 * side.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class ItemConfiguration : EntityTypeConfiguration<Item>
    {
        public ItemConfiguration()
        {
            ToTable("tn_item");
            HasKey(p => p.ItemID);
            // WithMany() with no argument plus MapKey makes an independent association. The
            // DeliveryTimeID column exists only in the database, so code changes the link by
            // assigning the navigation property, and several items may share one related row.
            HasOptional(p => p.DeliveryTime).WithMany().Map(c => c.MapKey("DeliveryTimeID"));
            HasOptional(p => p.DescModuleInfo).WithMany().Map(c => c.MapKey("DescModuleInfoID"));
            HasOptional(p => p.FoodSecurity).WithMany().Map(c => c.MapKey("FoodSecurityID"));
            HasOptional(p => p.LocalityLife).WithMany().Map(c => c.MapKey("LocalityLifeID"));
            HasOptional(p => p.Location).WithMany().Map(c => c.MapKey("LocationID"));
            HasOptional(p => p.PaimaiInfo).WithMany().Map(c => c.MapKey("PaimaiInfoID"));
            HasOptional(p => p.NetShop).WithMany().Map(c => c.MapKey("NetShopID"));

            // Most scalar columns are varchar, holding non-Unicode text. Nick, PromotedService and
            // Title omit the column type and so stay Unicode with the given length.
            Property(p => p.ApproveStatus).HasColumnType("varchar").HasMaxLength(30);
            Property(p => p.AutoFill).HasColumnType("varchar").HasMaxLength(20);
            Property(p => p.ChangeProp).HasColumnType("varchar").HasMaxLength(80);
            // Created, DelistTime, ListTime and Modified are strings of up to 25 characters, so
            // comparisons in queries are textual.
            Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.DelistTime).HasColumnType("varchar").HasMaxLength(25);
            // ntext columns carry no length limit, which suits long descriptions and property
            // lists.
            Property(p => p.Desc).HasColumnType("ntext");
            Property(p => p.DescModules).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.DetailUrl).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.EmsFee).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.ExpressFee).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.Features).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.FreightPayer).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.GlobalStockType).HasColumnType("varchar").HasMaxLength(2);
            Property(p => p.Increment).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.InputPids).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.InputStr).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.ItemSize).HasColumnType("varchar").HasMaxLength(80);
            Property(p => p.ItemWeight).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.ListTime).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.Modified).HasColumnType("varchar").HasMaxLength(25);
            Property(p => p.Nick).HasMaxLength(255);
            Property(p => p.OuterId).HasColumnType("varchar").HasMaxLength(20);
            Property(p => p.PicUrl).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.PostFee).HasColumnType("varchar").HasMaxLength(10);
            // Price and the fee columns are text of at most 10 characters. A value like
            // "12345.6789" fits exactly, but one more digit exceeds the mapped length.
            Property(p => p.Price).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.PromotedService).HasMaxLength(80);
            Property(p => p.PropertyAlias).HasColumnType("ntext");
            Property(p => p.Props).HasColumnType("ntext");
            Property(p => p.PropsName).HasColumnType("ntext");
            Property(p => p.SecondKill).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.SellPoint).HasColumnType("varchar").HasMaxLength(15);
            Property(p => p.SellerCids).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.StuffStatus).HasColumnType("varchar").HasMaxLength(30);
            Property(p => p.TemplateId).HasColumnType("varchar").HasMaxLength(80);
            Property(p => p.Title).HasMaxLength(255);
            Property(p => p.Type).HasColumnType("varchar").HasMaxLength(10);
            Property(p => p.WapDesc).HasColumnType("varchar").HasMaxLength(255);
            Property(p => p.WapDetailUrl).HasColumnType("varchar").HasMaxLength(255);
        }
    }
}
