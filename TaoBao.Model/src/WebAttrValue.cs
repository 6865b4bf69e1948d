/*
 * Holds one attribute-value row for a shop category: the category id and name, the parent
 * attribute id and name, and the value id with its name and alias. It also carries a parent flag,
 * a status string and a sort order. Each field sits behind a plain get/set property, so strings
 * start null, ints start at 0 and the bool starts false.
 */
namespace TaoBao.Model
{
    /// <summary>
    /// 网店的系统属性值明细
    /// </summary>
    public class WebAttrValue
    {
         private int id;
         /// <summary>
         /// 类目ID
         /// </summary>
         private int cid;
         /// <summary>
         /// 类目名称
         /// </summary>
         private string cat_name;
         /// <summary>
         /// 父属性Id(属性表关联)
         /// </summary>
         private int pid;
         /// <summary>
         /// 属性名称
         /// </summary>
         private string prop_name;
         /// <summary>
         /// 属性值ID
         /// </summary>
         private int vid;
         /// <summary>
         /// 属性值
         /// </summary>
         private string name;
         /// <summary>
         /// 属性值别名
         /// </summary>
         private string name_alias;
         /// <summary>
         /// 是否父属性
         /// </summary>
         private bool is_parent;
         /// <summary>
         /// 状态
         /// 0 删除
         /// 1 正常
         /// </summary>
         private string status;
         /// <summary>
         /// 排序方法
         /// （1,2,3,4,5)
         /// </summary>
         private int sort_order;

         public int Id
         {
             get { return id; }
             set { id = value; }
         }

         public int Cid
         {
             get { return cid; }
             set { cid = value; }
         }

         public string Cat_name
         {
             get { return cat_name; }
             set { cat_name = value; }
         }

         /// <summary>
         /// Cid, Pid and Vid are plain ints, so an unset id reads 0 and cannot be told apart from a
         /// stored 0.
         /// </summary>
         public int Pid
         {
             get { return pid; }
             set { pid = value; }
         }

         public string Prop_name
         {
             get { return prop_name; }
             set { prop_name = value; }
         }

         public int Vid
         {
             get { return vid; }
             set { vid = value; }
         }

         public string Name
         {
             get { return name; }
             set { name = value; }
         }

         public string Name_alias
         {
             get { return name_alias; }
             set { name_alias = value; }
         }

         public bool Is_parent
         {
             get { return is_parent; }
             set { is_parent = value; }
         }

         /// <summary>
         /// Status is a string even though its doc lists 0 and 1, so a test against the number 1
         /// will not match; compare with the text "1".
         /// </summary>
         public string Status
         {
             get { return status; }
             set { status = value; }
         }

         /// <summary>
         /// Sort_order is stored as given; no ordering or uniqueness among values of the same
         /// attribute is kept here.
         /// </summary>
         public int Sort_order
         {
             get { return sort_order; }
             set { sort_order = value; }
         }
    }
}
