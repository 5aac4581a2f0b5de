/*
 * Builds loggers over log4net, setting up the repository in code the first time a logger is made
 * for it. The setup adds one date-rolling file appender to the root logger at Debug level, writing
 * under the server path's log-data folder. CreateLogger gets the log4net logger for the type's
 * assembly and the name, configures the repository if needed, and wraps it in the private Logger,
 * which forwards each call unchanged.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Framework
{
    /// <summary>
    /// 日志工厂：日志写入 log-data/rolling-log.txt，按日滚动为 rolling-log.txtyyyyMMdd。
    /// </summary>
    public class LoggerFactory : ILoggerFactory
    {
        /// <summary>
        /// The lock is static and so shared by all factory instances, which stops two threads from
        /// configuring the same repository at once.
        /// </summary>
        private static readonly object sync = new object();

        public ILogger CreateLogger<T>(string name)
        {
            ILog log = LogManager.GetLogger(typeof(T).Assembly, name);
            lock (sync)
            {
                Hierarchy hierarchy = (Hierarchy)log.Logger.Repository;
                // Configured is set only at the end, so each repository is set up once, and later
                // calls just wrap the logger.
                if (!hierarchy.Configured)
                {
                    PatternLayout layout = new PatternLayout("%date %-5level %logger - %message%newline%exception");
                    // ActivateOptions has to run on the layout and on the appender after their
                    // properties are set and before they are used.
                    layout.ActivateOptions();
                    RollingFileAppender appender = new RollingFileAppender();
                    appender.File = Path.Combine(Path.Combine(Framework.CommunicationContext.DefaultHttpApplication.ServerPath, "log-data"), "rolling-log.txt");
                    // With StaticLogFileName the live file keeps its name; when the day changes,
                    // the old file is renamed with the yyyyMMdd pattern appended.
                    appender.RollingStyle = RollingFileAppender.RollingMode.Date;
                    appender.DatePattern = "yyyyMMdd";
                    appender.StaticLogFileName = true;
                    appender.AppendToFile = true;
                    // MinimalLock opens the file only for each write, so other processes can
                    // append to it between writes.
                    appender.LockingModel = new FileAppender.MinimalLock();
                    appender.Layout = layout;
                    appender.ActivateOptions();
                    hierarchy.Root.AddAppender(appender);
                    hierarchy.Root.Level = log4net.Core.Level.Debug;
                    hierarchy.Configured = true;
                }
            }
            return new Logger(log);
        }

        private class Logger : ILogger
        {
            private readonly ILog log;

            public Logger(ILog log) { this.log = log; }

            public void Debug(string message) { log.Debug(message); }
            public void Debug(string message, Exception exception) { log.Debug(message, exception); }
            public void DebugFormat(string format, params object[] args) { log.DebugFormat(format, args); }
            public void Info(string message) { log.Info(message); }
            public void InfoFormat(string format, params object[] args) { log.InfoFormat(format, args); }
            public void Warn(string message, Exception exception) { log.Warn(message, exception); }
            public void WarnFormat(string format, params object[] args) { log.WarnFormat(format, args); }
            public void Error(string message) { log.Error(message); }
            public void Error(string message, Exception exception) { log.Error(message, exception); }
            public void ErrorFormat(string format, params object[] args) { log.ErrorFormat(format, args); }
        }
    }
}
