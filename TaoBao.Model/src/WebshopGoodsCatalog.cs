/*
 * Holds one category entry for a shop, with its own Cid, its name, whether it has children, and
 * the ParentCid it sits under. Each value is stored and returned unchanged through a get/set
 * property, and all numbers and the flag are non-nullable, so they start as 0 or false.
 */
namespace TaoBao.Model
{
    public class WebshopGoodsCatalog
    {
        private int id;
        private string webshopID;
        private string webshopWebSite;
        /// <summary>
        /// Cid is long but ParentCid is int, so a Cid above 2147483647 needs an explicit cast to go
        /// into ParentCid, and an unchecked cast wraps around.
        /// </summary>
        private long cid;
        private string cat_name;
        /// <summary>
        /// Plain bool, so a new entry reads false until set; there is no separate not-known state.
        /// </summary>
        private bool is_parent;
        private int parentCid;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string WebshopID
        {
            get { return webshopID; }
            set { webshopID = value; }
        }

        public string WebshopWebSite
        {
            get { return webshopWebSite; }
            set { webshopWebSite = value; }
        }

        public long Cid
        {
            get { return cid; }
            set { cid = value; }
        }

        public string Cat_name
        {
            get { return cat_name; }
            set { cat_name = value; }
        }

        public bool Is_parent
        {
            get { return is_parent; }
            set { is_parent = value; }
        }

        public int ParentCid
        {
            get { return parentCid; }
            set { parentCid = value; }
        }
    }
}
