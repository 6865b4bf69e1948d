/*
 * Records one run of a synchronization task as a plain log entry: when it was written, which sync
 * type it belongs to, the shop id and name, an optional order number and free text. All members
 * are unchecked field-backed properties. Strings therefore default to null and the creation time
 * to DateTime.MinValue until a caller sets them.
 */
using System;

namespace TaoBao.Model
{
    /// <summary>
    /// 任务同步执行日志
    /// </summary>
    public class SynchLog
    {
        /// <summary>
        /// 日志ID
        /// </summary>
        private int id;
        /// <summary>
        /// 日志创建时间
        /// </summary>
        private DateTime dateCreateTime;
        /// <summary>
        /// 日志类型
        /// 同步类型
        /// 11订单下载
        /// 12订单状态回传
        /// 21商品上传
        /// 22商品下载
        /// </summary>
        private int logTypeCode;
        /// <summary>
        /// 淘宝shopID
        /// </summary>
        private string webshopID;

        /// <summary>
        /// 淘宝shop名称
        /// </summary>
        private string webshopName;
        /// <summary>
        /// 淘宝订单号
        /// </summary>
        private string webOrderID;
        /// <summary>
        /// 日志描述
        /// </summary>
        private string logDesc;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime DateCreateTime
        {
            get { return dateCreateTime; }
            set { dateCreateTime = value; }
        }

        /// <summary>
        /// LogTypeCode is a plain int, and the codes listed on its field (11, 12, 21, 22) are not
        /// enforced here, so any number is stored as given.
        /// </summary>
        public int LogTypeCode
        {
            get { return logTypeCode; }
            set { logTypeCode = value; }
        }

        public string WebshopID
        {
            get { return webshopID; }
            set { webshopID = value; }
        }

        public string WebshopName
        {
            get { return webshopName; }
            set { webshopName = value; }
        }

        /// <summary>
        /// WebOrderID is a string, so an order number keeps any leading zeros or letters exactly as
        /// supplied.
        /// </summary>
        public string WebOrderID
        {
            get { return webOrderID; }
            set { webOrderID = value; }
        }

        public string LogDesc
        {
            get { return logDesc; }
            set { logDesc = value; }
        }
    }
}
