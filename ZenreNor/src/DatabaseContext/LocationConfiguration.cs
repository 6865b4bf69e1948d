/*
 * Maps Location to tn_location, the target of Item's optional LocationID link, with the address
 * parts stored as Unicode text.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;
namespace ZenreNor.DatabaseContext
{
    class LocationConfiguration : EntityTypeConfiguration<Location>
    {
        public LocationConfiguration()
        {
            ToTable("tn_location");
            HasKey(p => p.LocationID);
            Property(p => p.Address).HasMaxLength(255);
            Property(p => p.City).HasMaxLength(255);
            Property(p => p.Country).HasMaxLength(255);
            Property(p => p.District).HasMaxLength(255);
            Property(p => p.State).HasMaxLength(30);
            // Only Zip is varchar, and a postcode longer than 10 characters exceeds the column
            // length.
            Property(p => p.Zip).HasColumnType("varchar").HasMaxLength(10);
        }
    }
}
