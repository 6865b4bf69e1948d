/*
 * Maps ServiceOrder to tn_serviceorder keyed by ServiceOrderID; a service order may hang off a
 * Trade through TradeID and show up in its ServiceOrders collection, in the same way as Order.
 */
using System.Data.Entity.ModelConfiguration;
using ZenreNor.Model;

namespace ZenreNor.DatabaseContext
{
    public class ServiceOrderConfiguration : EntityTypeConfiguration<ServiceOrder>
	{
        public ServiceOrderConfiguration()
        {

            this.ToTable("tn_serviceorder");

			// 设定主键方式
			this.HasKey(p => p.ServiceOrderID);

			// 多方设定关联关系
			this.HasOptional(p => p.Trade).WithMany(l => l.ServiceOrders).HasForeignKey(s => s.TradeID);


			// 设定字段和数据库类型的对应关系
			this.Property(p => p.BuyerNick).HasMaxLength(60);
			// Payment is varchar(30) here but varchar(125) in OrderConfiguration, so the same
			// value may fit one table and not the other.
			this.Property(p => p.Payment).HasColumnType("varchar").HasMaxLength(30);
			this.Property(p => p.PicPath).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Price).HasColumnType("varchar").HasMaxLength(10);
			this.Property(p => p.SellerNick).HasMaxLength(60);
			this.Property(p => p.ServiceDetailUrl).HasColumnType("varchar").HasMaxLength(255);
			this.Property(p => p.Title).HasMaxLength(60);
			this.Property(p => p.TotalFee).HasColumnType("varchar").HasMaxLength(10);
        }
	}
}
