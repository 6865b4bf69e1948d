// Stand-in for the Kingdee ERP framework assembly Kingdee.K3 (ResManager, SubSystemType):
// only the members this repository calls; LoadKDString returns the text it is given.
namespace Kingdee.K3
{
    public enum SubSystemType
    {
        SCM,
        XMSBIZ
    }

    public static class ResManager
    {
        public static string LoadKDString(string strText, string strResID, SubSystemType subSystem)
        {
            return strText;
        }
    }
}
