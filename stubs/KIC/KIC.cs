// Stand-in for the ERP login COM components KICLogin.clsLogin and KICSvrmgr.AcctMgr:
// only the members the sync server calls. Login answers from the props string in the
// appSettings key "KICPropsString"; SetProfile keeps the value it is given.
using System.Collections.Generic;
using System.Configuration;

namespace KICLogin
{
    public class clsLogin
    {
        private string m_strPropsString = "";

        /// <summary>
        /// 登录：设置中有连接属性串时成功(1)，否则失败(0)
        /// </summary>
        public int Login(string strUser, string strPassword, bool bShowDialog, object objParent)
        {
            m_strPropsString = ConfigurationManager.AppSettings["KICPropsString"] ?? "";
            return m_strPropsString.Length > 0 ? 1 : 0;
        }

        public string PropsString
        {
            get { return m_strPropsString; }
        }

        /// <summary>
        /// 账套名：取连接属性串中 AcctName= 的值
        /// </summary>
        public string AcctName
        {
            get
            {
                int index = m_strPropsString.IndexOf("AcctName=");
                if (index < 0) { return ""; }
                string strName = m_strPropsString.Substring(index + 9);
                return strName.Split(';')[0];
            }
        }
    }
}

namespace KICSvrmgr
{
    public class AcctMgr
    {
        private Dictionary<string, string> m_dicProfile = new Dictionary<string, string>();

        public void SetProfile(string strSection, string strKey, string strValue)
        {
            m_dicProfile[strSection + "/" + strKey] = strValue;
        }
    }
}
