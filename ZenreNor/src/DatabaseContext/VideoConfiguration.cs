/*
 * Maps Video to tn_video, keyed by VideoID, with its text columns set to non-Unicode varchar of
 * fixed lengths.
 */
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
    /// <summary>
    /// Video表配置
    /// </summary>
    class VideoConfiguration : EntityTypeConfiguration<Video>
    {
        public VideoConfiguration()
        {
            //主键
            this.ToTable("tn_video");
            this.HasKey(p => p.VideoID);
            // ItemID is an explicit foreign key paired with Item's Videos collection, so both
            // sides set one column; optional means it may be null.
            this.HasOptional(p => p.Item).WithMany(l => l.Videos).HasForeignKey(s => s.ItemID);

            this.Property(p => p.Created).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.Iid).HasColumnType("varchar").HasMaxLength(30);
            this.Property(p => p.Modified).HasColumnType("varchar").HasMaxLength(25);
            this.Property(p => p.Url).HasColumnType("varchar").HasMaxLength(255);
        }
    }
}
