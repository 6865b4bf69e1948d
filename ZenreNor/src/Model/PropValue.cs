
/*
 * Row type for tn_propvalue, linked to an ItemProp through a nullable ItemPropID. Unlike its
 * neighbours it has no HandlerStatus or DateTime stamps, and ModifiedTime is text.
 */
namespace ZenreNor.Model
{
    /// <summary>
    /// tn_propvalue 表
    /// </summary>
    public class PropValue
    {
        public int PropValueID { get; set; }
        public int? ItemPropID { get; set; }
        public string ModifiedTime { get; set; }
        public string ModifiedType { get; set; }
        public string Name { get; set; }
        public string NameAlias { get; set; }
        public string PropName { get; set; }
        public string Status { get; set; }
        public ItemProp ItemProp { get; set; }
    }
}
