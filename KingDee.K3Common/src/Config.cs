/*
 * Holds process-wide settings in static members: a session key, an application path, two flags and
 * two constant values.
 */
namespace KingDee.K3Common
{
    public static class Config
    {
        public static bool AssignTime { get { return bAssignTime; } set { bAssignTime = value; } }
        public static string StrSessionKey { get { return strSessionKey; } set { strSessionKey = value; } }
        public static string StrAppPath { get { return strAppPath; } set { strAppPath = value; } }
        public static bool bSyncFromVB = false;
        /// <summary>
        /// 多线程数量
        /// </summary>
        public const int ThreadNum = 5;
        /// <summary>
        /// 日志等级
        /// </summary>
        public const int LogLevel = 5;
        private static bool bAssignTime;
        /// <summary>
        /// Public, so code can set it directly or through StrSessionKey, and both routes reach the
        /// same value.
        /// </summary>
        public static string strSessionKey = "";
        public static string strAppPath = "";
    }
}
