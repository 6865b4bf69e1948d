/*
 * Maps the FoodSecurity entity to table tn_foodsecurity, keyed on FoodSecurityID, and caps each
 * string column's length. Properties marked varchar are stored as non-Unicode text, while the rest
 * keep the default Unicode type with only a length limit.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    class FoodSecurityConfiguration : EntityTypeConfiguration<FoodSecurity>
    {
        public FoodSecurityConfiguration()
        {
            ToTable("tn_foodsecurity");
            HasKey(p => p.FoodSecurityID);
            Property(p => p.Contact).HasMaxLength(80);
            Property(p => p.DesignCode).HasColumnType("varchar").HasMaxLength(30);
            Property(p => p.Factory).HasMaxLength(125);
            Property(p => p.FactorySite).HasMaxLength(255);
            Property(p => p.FoodAdditive).HasMaxLength(255);
            Property(p => p.Mix).HasMaxLength(510);
            Property(p => p.Period).HasMaxLength(10);
            Property(p => p.PlanStorage).HasMaxLength(20);
            Property(p => p.PrdLicenseNo).HasColumnType("varchar").HasMaxLength(20);
            // The four production and stock date bounds are plain strings of up to 12 characters,
            // so sorting or range filters on them in queries compare text, not dates.
            Property(p => p.ProductDateEnd).HasColumnType("varchar").HasMaxLength(12);
            Property(p => p.ProductDateStart).HasColumnType("varchar").HasMaxLength(12);
            Property(p => p.StockDateEnd).HasColumnType("varchar").HasMaxLength(12);
            Property(p => p.StockDateStart).HasColumnType("varchar").HasMaxLength(12);
            Property(p => p.Supplier).HasMaxLength(125);
        }
    }
}
