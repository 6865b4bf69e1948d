/*
 * Defines the Entity Framework context that exposes one DbSet per stored entity and builds its
 * model from the configuration classes in this namespace. The static constructor installs a
 * CreateDatabaseIfNotExists initializer before any instance is used, so the first database access
 * creates the database and its tables when none exists. OnModelCreating then adds one
 * configuration per entity type, and these supply table names, keys, relationships and column
 * types.
 */
using System.Data.Common;
using System.Data.Entity;
using ZenreNor.Model;
using System.Data.Entity.ModelConfiguration;

namespace ZenreNor.DatabaseContext
{
	/// <summary>
    /// Entity Framework Context
    /// </summary>
	public class OrderDbContext : DbContext
	{
        /// <summary>
        /// Runs once per AppDomain. The initializer only creates a missing database and leaves the
        /// schema of an existing one as it is, so it does not apply later model changes to an
        /// existing database.
        /// </summary>
        static OrderDbContext()
        {
            Database.SetInitializer<OrderDbContext>(new CreateDatabaseIfNotExists<OrderDbContext>());
        }

        /// <summary>
        /// With no argument, DbContext picks a connection string or database name by convention
        /// from this context's type name.
        /// </summary>
        public OrderDbContext()
            : base()
        {
        }

        public OrderDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        /// <summary>
        /// When contextOwnsConnection is true, disposing the context also disposes
        /// existingConnection; otherwise the caller must close it.
        /// </summary>
        public OrderDbContext(DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection)
        {
        }

        #region 数据集

        public DbSet<Trade> Trades { get; set; }
		public DbSet<Order> Orders { get; set; }
		public DbSet<PromotionDetail> PromotionDetails { get; set; }
		public DbSet<ServiceOrder> ServiceOrders { get; set; }
		public DbSet<NetShop> NetShops { get; set; }
		public DbSet<DeliveryTime> DeliveryTimes { get; set; }
		public DbSet<DescModuleInfo> DescModuleInfos { get; set; }
		public DbSet<FoodSecurity> FoodSecuritys { get; set; }
		public DbSet<LocalityLife> LocalityLifes { get; set; }
		public DbSet<Location> Locations { get; set; }
		public DbSet<PaimaiInfo> PaimaiInfos { get; set; }
		public DbSet<ItemImg> ItemImgs { get; set; }
		public DbSet<PropImg> PropImgs { get; set; }
		public DbSet<Sku> Skus { get; set; }
		public DbSet<Video> Videos { get; set; }
		public DbSet<Item> Items { get; set; }
		public DbSet<ItemProp> ItemProps { get; set; }
		public DbSet<PropValue> PropValues { get; set; }
		public DbSet<ItemTemplate> ItemTemplates { get; set; }
		public DbSet<SystemProfile> SystemProfiles { get; set; }
		public DbSet<UpdateProcInfo> UpdateProcInfos { get; set; }
        #endregion

        #region

        /// <summary>
        /// EF calls this once, when it first builds the model for this context type, and caches the
        /// result, so the registrations below are not re-run for each instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
          base.OnModelCreating(modelBuilder);
          modelBuilder.Configurations.Add(new TradeConfiguration());
		  modelBuilder.Configurations.Add(new OrderConfiguration());
		  modelBuilder.Configurations.Add(new ServiceOrderConfiguration());
		  modelBuilder.Configurations.Add(new PromotionDetailConfiguration());
		  modelBuilder.Configurations.Add(new NetShopConfiguration());
		  modelBuilder.Configurations.Add(new DeliveryTimeConfiguration());
		  modelBuilder.Configurations.Add(new DescModuleInfoConfiguration());
		  modelBuilder.Configurations.Add(new FoodSecurityConfiguration());
		  modelBuilder.Configurations.Add(new LocalityLifeConfiguration());
		  modelBuilder.Configurations.Add(new LocationConfiguration());
		  modelBuilder.Configurations.Add(new PaimaiInfoConfiguration());
		  modelBuilder.Configurations.Add(new ItemImgConfiguration());
		  modelBuilder.Configurations.Add(new PropImgConfiguration());
		  modelBuilder.Configurations.Add(new SkuConfiguration());
		  modelBuilder.Configurations.Add(new VideoConfiguration());
		  modelBuilder.Configurations.Add(new ItemConfiguration());
		  modelBuilder.Configurations.Add(new ItemPropConfiguration());
		  modelBuilder.Configurations.Add(new PropValueConfiguration());
		  modelBuilder.Configurations.Add(new ItemTemplateConfiguration());
		  modelBuilder.Configurations.Add(new SystemProfileConfiguration());
		  modelBuilder.Configurations.Add(new UpdateProcInfoConfiguration());
        }
        #endregion
    }
}
