/*
 * Appends each logged exception, after the local time to the second, to error.log beside the
 * assembly that holds Logger, through one shared instance; a failing write throws to the caller.
 */
using System;
using System.IO;

namespace Log
{
    /// <summary>
    /// 日志类：把异常和发生时间追加到程序所在目录的 error.log
    /// </summary>
    public class Logger
    {
        private static readonly Logger instance = new Logger();

        private readonly string logFile = Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "error.log");

        /// <summary>
        /// Logger类的实例
        /// </summary>
        public static Logger Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 记录异常
        /// </summary>
        /// <param name="ex">异常</param>
        public void LogException(Exception ex)
        {
            // The lock keeps concurrent appends from interleaving in the file.
            lock (this)
            {
                File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
        }
    }
}
