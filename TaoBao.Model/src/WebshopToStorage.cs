/*
 * Holds the settings that link one shop to a storage location, together with the shop's login
 * details. Each value is stored and returned unchanged through a get/set property, with no checks
 * or encoding. SessionKey is the only property whose name differs from its field's.
 */
namespace TaoBao.Model
{
    public class WebshopToStorage
    {
        /// <summary>
        /// Exposed as SessionKey; there is no expiry or refresh logic here, so the string stays as
        /// last assigned.
        /// </summary>
        private string strSessionKey;
        private int id;
        private string storage;
        private string webshopID;
        private string webshopName;
        private string webshopWebSite;
        private string loginName;
        /// <summary>
        /// Kept as plain text, exactly as assigned; the class neither encodes nor checks it.
        /// </summary>
        private string password;
        /// <summary>
        /// Plain bool, so it reads false until set.
        /// </summary>
        private bool isUpdateAvailableStock;
        /// <summary>
        /// Three-state unlike the bool above: null, false and true are all distinct, so test it as
        /// UnUsed == true.
        /// </summary>
        private bool? unUsed;

        public string SessionKey
        {
            get { return strSessionKey; }
            set { strSessionKey = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Storage
        {
            get { return storage; }
            set { storage = value; }
        }

        public string WebshopID
        {
            get { return webshopID; }
            set { webshopID = value; }
        }

        public string WebshopName
        {
            get { return webshopName; }
            set { webshopName = value; }
        }

        public string WebshopWebSite
        {
            get { return webshopWebSite; }
            set { webshopWebSite = value; }
        }

        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool IsUpdateAvailableStock
        {
            get { return isUpdateAvailableStock; }
            set { isUpdateAvailableStock = value; }
        }

        public bool? UnUsed
        {
            get { return unUsed; }
            set { unUsed = value; }
        }
    }
}
