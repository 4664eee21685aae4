// Stand-in for the maker's SLib library, which no registry serves: a logger that hands on to log4net,
// with only the members that src/ calls.
using System;
using log4net;
using log4net.Config;

namespace SLib.Logger
{
    public interface ILogWrapper
    {
        void Warn(string message, Exception exception);
        void Error(string message, Exception exception);
        void ErrorFormat(string format, params object[] args);
    }

    public static class LogWrapperManager
    {
        /// <summary>
        /// With useDefaultConfig, log4net's basic console configuration is set up when nothing has
        /// configured the caller's repository yet.
        /// </summary>
        public static ILogWrapper GetLogWrapper(Type type, bool useDefaultConfig = true)
        {
            var repository = LogManager.GetRepository(type.Assembly);
            if (useDefaultConfig && !repository.Configured)
                BasicConfigurator.Configure(repository);

            return new LogWrapper(LogManager.GetLogger(type));
        }

        private class LogWrapper : ILogWrapper
        {
            private readonly ILog m_Log;

            public LogWrapper(ILog log)
            {
                m_Log = log;
            }

            public void Warn(string message, Exception exception)
            {
                m_Log.Warn(message, exception);
            }

            public void Error(string message, Exception exception)
            {
                m_Log.Error(message, exception);
            }

            public void ErrorFormat(string format, params object[] args)
            {
                m_Log.ErrorFormat(format, args);
            }
        }
    }
}
