/*
 * Holds one attribute record: an Id, a Cid with its Cat_name, a Pid with its Prop_name, and a Vid,
 * each stored and returned unchanged through a get/set property.
 */
namespace TaoBao.Model
{
   public class WebAttrName
    {
       private int id;
       private int cid;
       private string  cat_name;
       private int pid;
       private string prop_name ;
       private int vid;
       /// <summary>
       /// Sits among the fields rather than with the other properties; every int here starts at 0,
       /// so a Vid of 0 looks the same as one that was never set.
       /// </summary>
       public int Vid
       {
           get { return vid; }
           set { vid = value; }
       }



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

  


    }
}
