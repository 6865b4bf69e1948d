/*
 * Entity for tn_itemprop with a PropValues collection; unlike most models here it has no
 * HandlerStatus or timestamps, and ModifiedTime is plain text.
 */
using System.Collections.Generic;

namespace ZenreNor.Model
{
    /// <summary>
    /// tn_itemprop 表
    /// </summary>
    public class ItemProp
    {
        public int ItemPropID { get; set; }
        public string ChildTemplate { get; set; }
        public string ModifiedTime { get; set; }
        public string ModifiedType { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public ICollection<PropValue> PropValues { get; set; }
    }
}
