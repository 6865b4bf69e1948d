/*
 * Maps one web order field to an ERP field, together with the target's type, length, not-null flag
 * and default value. All members are unchecked get/set pairs. Nothing here compares Length with
 * the size of a value, or fills in DefaultValue when the web field is empty.
 */
namespace TaoBao.Model
{
    /// <summary>
    /// 网单字段与ERP匹配
    /// </summary>
    public class WeborderFieldToERP
    {
        /// <summary>
        /// 配置ID
        /// </summary>
        private int id;
        /// <summary>
        /// erp字段
        /// </summary>
        private string erpField;
        /// <summary>
        /// 非空
        /// </summary>
        private bool isNotNull;
        /// <summary>
        /// 字段类型
        /// </summary>
        private string fieldType;
        /// <summary>
        /// 长度
        /// </summary>
        private int length;
        /// <summary>
        /// 网单字段
        /// </summary>
        private string weborderField;
        /// <summary>
        /// 默认值
        /// </summary>
        private string defaultValue;
    
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ErpField
        {
            get { return erpField; }
            set { erpField = value; }
        }

        /// <summary>
        /// IsNotNull is a plain bool that starts false, so a new mapping reads as nullable until it
        /// is set.
        /// </summary>
        public bool IsNotNull
        {
            get { return isNotNull; }
            set { isNotNull = value; }
        }

        public string FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }

        /// <summary>
        /// Length starts at 0 when not set, the same as an explicit zero.
        /// </summary>
        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        public string WeborderField
        {
            get { return weborderField; }
            set { weborderField = value; }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
    }
}
