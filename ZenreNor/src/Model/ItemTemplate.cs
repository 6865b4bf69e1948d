
/*
 * Minimal entity for tn_itemtemplate: an int ID and a template name.
 */
namespace ZenreNor.Model
{
    /// <summary>
    /// tn_itemtemplate 表
    /// </summary>
    public class ItemTemplate
    {
        public int ItemTemplateID { get; set; }
        public string TemplateName { get; set; }
    }
}
