
/*
 * Row type for tn_systemprofile: one keyed setting with a category, a description and a read-only
 * flag, with FValue kept as a string.
 */
namespace ZenreNor.Model
{
    /// <summary>
    /// tn_systemprofile 表
    /// </summary>
    public class SystemProfile
    {
        public int SystemProfileID { get; set; }
        public string FCategory { get; set; }
        public string FDescription { get; set; }
        public string FKey { get; set; }
        public bool FReadOnly { get; set; }
        public string FValue { get; set; }
    }
}
