/*
 * Row type for tn_updateprocinfo: one run record with its time, flag, modify time and type text,
 * tied to a NetShop, without HandlerStatus.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_updateprocinfo 表
    /// </summary>
    public class UpdateProcInfo
    {
        public int UpdateProcInfoID { get; set; }
        public DateTime RunDateTime { get; set; }
        public int RunFlag { get; set; }
        public DateTime RunModifyDateTime { get; set; }
        public string RunType { get; set; }
        public NetShop NetShop { get; set; }
    }
}
