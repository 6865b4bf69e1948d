/*
 * Names one web order field and its Type, documented as 11 for main and 12 for line records; Type
 * is a plain int, so other values are kept and an unset one reads 0.
 */
using System;

namespace TaoBao.Model
{
    /// <summary>
    /// 网单字段信息
    /// </summary>
    public class WeborderField
    {
        private int id;
        /// <summary>
        /// 字段名称
        /// </summary>
        private string fieldName;
        /// <summary>
        /// 字段所属类型
        /// 11主 12子
        /// </summary>
        private int type;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

    }
}
