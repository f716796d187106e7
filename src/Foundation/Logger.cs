/*
 * Appends one line per message to ALMEVIO.log in the assembly's folder. Each line holds the
 * bracketed time, the level, the ApplicationEnum name and the message. The three public methods
 * differ only in the level text. For example, WriteError("x", ApplicationEnum.ApplicationDBOpt)
 * adds "... Error ApplicationDBOpt: x".
 */
using System;
using System.IO;

namespace Foundation.Logger
{
    /// <summary>
    /// 写日志的应用程序
    /// </summary>
    public enum ApplicationEnum
    {
        PCXDB,
        HisAgent,
        ApplicationRegistry,
        ApplicationDBOpt,
        ALMEVIO,
    }

    /// <summary>
    /// 日志：每条一行，写到库旁边的 ALMEVIO.log；写失败时不抛异常（在 catch 中被调用）
    /// </summary>
    public static class Logger
    {
        private static readonly object m_logLock = new object();

        public static void WriteInformation(string szMessage, ApplicationEnum application)
        {
            Write("Information", szMessage, application);
        }

        public static void WriteError(string szMessage, ApplicationEnum application)
        {
            Write("Error", szMessage, application);
        }

        public static void WriteCritical(string szMessage, ApplicationEnum application)
        {
            Write("Critical", szMessage, application);
        }

        private static void Write(string szLevel, string szMessage, ApplicationEnum application)
        {
            try
            {
                string szLogPath = Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "ALMEVIO.log");
                string szLine = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1} {2}: {3}{4}", DateTime.Now, szLevel, application, szMessage, Environment.NewLine);
                // The lock is a static object, so it orders writes between threads of this process
                // only.
                lock (m_logLock)
                {
                    File.AppendAllText(szLogPath, szLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
