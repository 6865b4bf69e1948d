/*
 * Writes formatted error and information entries through one log4net logger named FileLogger. The
 * static constructor configures it from log4net.config in the application base directory. Both
 * public methods build the same bordered text block with GetMessage; they differ only in log level
 * and in whether a stack trace is included.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace PellaTra
{
    public class LogHelper
    {
        static log4net.ILog m_fileLog = null;

        /// <summary>
        /// 静态构造函数，初始化日志文件配置
        /// </summary>
        static LogHelper()
        {
            m_fileLog = log4net.LogManager.GetLogger("FileLogger");
            try
            {
                //加载日志配置文件
                string baseDir = Thread.GetDomain().BaseDirectory;
                // ConfigureAndWatch also reloads the settings when the file changes. If it throws,
                // the exception escapes the static constructor, so every later use of LogHelper
                // fails with TypeInitializationException.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(Path.Combine(baseDir, "log4net.config")));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取格式化后的消息
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="strMessage"></param>
        /// <param name="StackTrace"></param>
        /// <returns></returns>
        private static string GetMessage(string Source, string strMessage, string StackTrace)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("*************************************************************");
            sb.AppendLine(string.Format("[时间]：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
            sb.AppendLine(string.Format("[来源]：{0}", Source));
            sb.AppendLine(string.Format("[信息]：{0}", strMessage));
            // Info passes an empty stack, so its entries omit the stack line.
            if (!string.IsNullOrWhiteSpace(StackTrace))
            {
                sb.AppendLine(string.Format("[堆栈]：{0}", StackTrace));
            }
            sb.AppendLine("*************************************************************");
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// 错误日志记录
        /// </summary>
        /// <param name="ex"></param>
        public static void Error(Exception ex)
        {            
            // Source, message and stack come from the exception itself; an exception that was
            // never thrown has no stack trace, and GetMessage then leaves that line out.
            string strMessage = GetMessage(ex.Source, ex.Message, ex.StackTrace);

            m_fileLog.Error(strMessage);
        }

        /// <summary>
        /// 信息日志记录
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="strMessage"></param>
        public static void Info(string Source, string strMessage)
        {
            string Log = GetMessage(Source, strMessage, "");

            m_fileLog.Info(Log);
        }        
    }
}
