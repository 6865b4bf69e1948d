/*
 * Holds one mapping row that links a web shop's attribute type and name to a material code and its
 * auxiliary attribute, as a plain data carrier with no behavior of its own. Every property stores
 * and returns its backing field with no checks, so null or empty strings pass through unchanged.
 */
namespace TaoBao.Model
{
	/// <summary>
	/// GoodsToMaterielAttr:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class GoodsToMaterielAttr
	{
		public GoodsToMaterielAttr()
		{}
		#region Model
		/// <summary>
		/// Starts at 0 until set, so a fresh instance cannot be told apart from a row whose key
		/// really is 0.
		/// </summary>
		private int id;
		private string webshopID;
		private string webshopName;
		private string materielCode;
		private string materielName;
		private string attrType;
		private string attrCode;
		private string attrName;
        /// <summary>
        /// The two web-side fields have no summary text; like every string field here they start
        /// null, since none has an initializer.
        /// </summary>
        private string webAttrType;
        private string webAttrName;
		public int Id
		{
			set{ id=value;}
			get{return id;}
		}
		/// <summary>
		/// 货架
		/// </summary>
		public string WebshopID
		{
			set{ webshopID=value;}
			get{return webshopID;}
		}
        public string WebshopName
        {
            set { webshopName = value; }
            get { return webshopName; }
        }
		/// <summary>
		/// 单品编号
		/// </summary>
		public string MaterielCode
		{
			set{ materielCode=value;}
			get{return materielCode;}
		}
		/// <summary>
		/// 单品名称
		/// </summary>
		public string MaterielName
		{
			set{ materielName=value;}
			get{return materielName;}
		}
		/// <summary>
		/// 辅助属性类型
		/// </summary>
		public string AttrType
		{
			set{ attrType=value;}
			get{return attrType;}
		}
		/// <summary>
		/// 包装
		/// </summary>
		public string AttrCode
		{
			set{ attrCode=value;}
			get{return attrCode;}
		}
		/// <summary>
		/// 包装名称
		/// </summary>
		public string AttrName
		{
			set{ attrName=value;}
			get{return attrName;}
		}


        public string WebAttrType
        {
            set { webAttrType = value; }
            get { return webAttrType; }
        }
        public string WebAttrName
        {
            set { webAttrName = value; }
            get { return webAttrName; }
        }
		#endregion Model
	}
}
