/*
 * Declares the logging calls the framework uses for Debug, Info, Warn and Error, as a plain
 * message, with an exception, or in Format form; LoggerFactory implements both interfaces over
 * log4net.
 */
using System;

namespace Framework
{
    /// <summary>
    /// 日志接口，由 ILoggerFactory 按名称创建。
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);
        void Debug(string message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Info(string message);
        void InfoFormat(string format, params object[] args);
        void Warn(string message, Exception exception);
        void WarnFormat(string format, params object[] args);
        void Error(string message);
        void Error(string message, Exception exception);
        void ErrorFormat(string format, params object[] args);
    }

    /// <summary>
    /// In LoggerFactory the type argument only picks the log4net repository, through the type's
    /// assembly, and name names the logger.
    /// </summary>
    public interface ILoggerFactory
    {
        ILogger CreateLogger<T>(string name);
    }
}
