/*
 * Holds one mapping row that pairs an online-shop goods identifier with an ERP material record,
 * namely its code, name, unit and multi-attribute code. Each value sits in a private field behind
 * a get/set property with no checks. So every string starts as null and Id starts at 0 until a
 * caller sets it.
 */
namespace TaoBao.Model
{
    /// <summary>
    /// 网单与物料ERP匹配
    /// </summary>
    public class GoodsToMateriel
    {

        /// <summary>
        /// 配置ID
        /// </summary>
        private int id;
        /// <summary>
        /// 网店商品标识
        /// </summary>
        private string webGoods;
        /// <summary>
        /// 物料编码
        /// </summary>
        private string materielCode;
        /// <summary>
        /// 物料名称
        /// </summary>
        private string materielName;
        /// <summary>
        /// 单位
        /// </summary>
        private string unit;
        /// <summary>
        /// 多属性编码
        /// </summary>
        private string assistantAttr;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// WebGoods is the only link to the shop side, and nothing here keeps it unique, so two
        /// rows may carry the same goods identifier.
        /// </summary>
        public string WebGoods
        {
	        get { return webGoods;}
	        set { webGoods = value;}
        }

        public string MaterielCode
        {
            get { return materielCode; }
            set { materielCode = value; }
        }

        public string MaterielName
        {
            get { return materielName; }
            set { materielName = value; }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public string AssistantAttr
        {
            get { return assistantAttr; }
            set { assistantAttr = value; }
        }
    }
}
