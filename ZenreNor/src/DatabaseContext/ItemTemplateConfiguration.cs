/*
 * Maps ItemTemplate to tn_itemtemplate, keyed on ItemTemplateID, with TemplateName as Unicode text
 * of up to 255 characters.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    class ItemTemplateConfiguration : EntityTypeConfiguration<ItemTemplate>
    {
        public ItemTemplateConfiguration()
        {
            ToTable("tn_itemtemplate");
            HasKey(p => p.ItemTemplateID);
            Property(p => p.TemplateName).HasMaxLength(255);
        }
    }
}
