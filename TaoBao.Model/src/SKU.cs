/*
 * Carries one SKU record, with nullable fields for the platform ids, stock, price and timestamps
 * so that a value that was never supplied stays null instead of turning into zero. The class has
 * no logic: each property reads and writes its backing field directly, and the System import is
 * there only for DateTime.
 */
using System;
namespace TaoBao.Model
{
    /// <summary>
    /// SKU:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class SKU
    {
        public SKU()
        { }
        #region Model
        /// <summary>
        /// Local integer key, separate from the nullable platform SKU id below; it is 0 on a new
        /// instance.
        /// </summary>
        private int id;
        private long? skuid;
        private long? numiid;
        /// <summary>
        /// The property list is kept as one raw string; no parsing or splitting of it happens here.
        /// </summary>
        private string properties;
        private long? quantity;
        /// <summary>
        /// Price is a nullable double, so a value such as 0.1 is held in binary floating point and
        /// may not be exact; adding many prices can drift in the last digits, unlike the decimal
        /// amounts in WebSaleOrder.
        /// </summary>
        private double? price;
        private string outerID;
        private DateTime? createdTime;
        private DateTime? modifiedTime;
        private string status;
        public int Id
        {
            set { id = value; }
            get { return id; }
        }
        /// <summary>
        /// 淘宝SKU的唯一标识符
        /// </summary>
        public long? Skuid
        {
            set { skuid = value; }
            get { return skuid; }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public long? Numiid
        {
            set { numiid = value; }
            get { return numiid; }
        }
        /// <summary>
        /// sku中包含的所有属性列表，具体参加属性定义表seller_per_auth
        /// </summary>
        public string Properties
        {
            set { properties = value; }
            get { return properties; }
        }
        /// <summary>
        /// SKU的库存数量
        /// </summary>
        public long? Quantity
        {
            set { quantity = value; }
            get { return quantity; }
        }
        /// <summary>
        /// SKU的销售价格，如果doItem.update或doItem.price.update修改了商品的价格则本字段会自动更新为商品的最新价
        /// </summary>
        public double? Price
        {
            set { price = value; }
            get { return price; }
        }
        /// <summary>
        /// 商家编码
        /// </summary>
        public string OuterID
        {
            set { outerID = value; }
            get { return outerID; }
        }
        /// <summary>
        /// SKU在淘宝的创建时间
        /// </summary>
        public DateTime? CreatedTime
        {
            set { createdTime = value; }
            get { return createdTime; }
        }
        /// <summary>
        /// SKU在淘宝的最后修改时间
        /// </summary>
        public DateTime? ModifiedTime
        {
            set { modifiedTime = value; }
            get { return modifiedTime; }
        }
        /// <summary>
        /// Sku的状态
        /// </summary>
        public string Status
        {
            set { status = value; }
            get { return status; }
        }
        #endregion Model

    }
}
