/*
 * Maps LocalityLife to tn_localitylife. Item reaches these rows through its nullable
 * LocalityLifeID column, which is configured on the Item side.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class LocalityLifeConfiguration : EntityTypeConfiguration<LocalityLife>
    {
        public LocalityLifeConfiguration()
        {
            ToTable("tn_localitylife");
            HasKey(p => p.LocalityLifeID);
            Property(p => p.ChooseLogis).HasColumnType("varchar").HasMaxLength(30);
            // Expirydate is free text of up to 60 characters, not a date type.
            Property(p => p.Expirydate).HasColumnType("varchar").HasMaxLength(60);
            Property(p => p.Merchant).HasMaxLength(60);
            Property(p => p.NetworkId).HasColumnType("varchar").HasMaxLength(30);
            Property(p => p.Verification).HasColumnType("varchar").HasMaxLength(10);
        }
    }
}
