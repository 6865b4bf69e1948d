/*
 * Holds one customer's contact data as twelve private fields, each exposed through a matching
 * get/set property with no checks. Only Id is numeric and starts at 0; the other eleven are
 * strings that start as null. No format is enforced for Zip, Mobile, Phone or Email, so null, an
 * empty string and any text are all accepted as given.
 */
namespace TaoBao.Model
{
    public class WebClient
    {
        private int id;
        private string name;
        private string nickName;
        private string alipayNo;
        private string state;
        private string city;
        private string district;
        private string address;
        private string zip;
        private string mobile;
        private string phone;
        private string email;


        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string NickName
        {
            get { return nickName; }
            set { nickName = value; }
        }

        public string AlipayNo
        {
            get { return alipayNo; }
            set { alipayNo = value; }
        }

        /// <summary>
        /// Free text, like City and District; nothing checks it against a list of regions, so
        /// different spellings of one place stay different values.
        /// </summary>
        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public string District
        {
            get { return district; }
            set { district = value; }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string Zip
        {
            get { return zip; }
            set { zip = value; }
        }

        public string Mobile
        {
            get { return mobile; }
            set { mobile = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        /// <summary>
        /// Stored as given, with no pattern check, so any string, including one without an @, is
        /// accepted.
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
    }
}
