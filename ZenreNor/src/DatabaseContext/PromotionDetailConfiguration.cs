/*
 * Maps PromotionDetail to tn_promotiondetail, keyed by PromotionDetailID, with an optional link
 * through TradeID to a Trade's PromotionDetails collection, so a row can exist with no trade.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    public class PromotionDetailConfiguration : EntityTypeConfiguration<PromotionDetail>
	{
        public PromotionDetailConfiguration()
        {

            this.ToTable("tn_promotiondetail");

			// 设定主键方式
			this.HasKey(p => p.PromotionDetailID);

			// 多方设定关联关系
			this.HasOptional(p => p.Trade).WithMany(l => l.PromotionDetails).HasForeignKey(s => s.TradeID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.DiscountFee).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.GiftItemId).HasColumnType("varchar").HasMaxLength(30);
			// GiftItemName is varchar(10), while PromotionDesc and PromotionName keep the default
			// string type at 125, so a longer gift name will not fit.
			this.Property(p => p.GiftItemName).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.GiftItemNum).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.PromotionDesc).HasMaxLength(125);
			this.Property(p => p.PromotionId).HasColumnType("varchar").HasMaxLength(125);
			this.Property(p => p.PromotionName).HasMaxLength(125);
        }
	}
}
