/*
 * Row type for tn_paimaiinfo: the SDK PaimaiInfo fields with their long and string types, plus a
 * key, HandlerStatus and two DateTime stamps, and no item reference.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_paimaiinfo 表
    /// </summary>
    public class PaimaiInfo
    {
        public int PaimaiInfoID { get; set; }
        public long Deposit { get; set; }
        public long Interval { get; set; }
        public long Mode { get; set; }
        public string Reserve { get; set; }
        public long ValidHour { get; set; }
        public long ValidMinute { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
