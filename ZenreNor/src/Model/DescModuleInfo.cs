/*
 * Entity for tn_descmoduleinfo; AnchorModuleIds is kept as a single string rather than a list, up
 * to 255 characters per its configuration.
 */
using System;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_descmoduleinfo 表
    /// </summary>
    public class DescModuleInfo
    {
        public int DescModuleInfoID { get; set; }
        public string AnchorModuleIds { get; set; }
        public string Type { get; set; }
        public int HandlerStatus { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
    }
}
