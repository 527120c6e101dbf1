namespace AlmeLix.Utilities
{
    /// <summary>
    /// Used to manage application logging.  Users should set the Log property to an object that implements
    /// ILogger in order to receive log output.
    /// </summary>
    internal sealed class Logging
    {
        /// <summary>
        /// Null until a caller assigns one; while it is null every message is dropped.
        /// </summary>
        private ILogger _log;
        
        /// <summary>
        /// The log to output diagnostics to.
        /// </summary>
        public ILogger Log
        {
            get { return _log; }
            // Can be swapped at any time; messages sent afterwards go to the new logger.
            set { _log = value; }
        }		

        /// <summary>
        /// Created lazily by Instance; the private constructor makes this the only instance.
        /// </summary>
        private static Logging _instance;
        
        private Logging()
        {
        }
        
        /// <summary>
        /// Returns a singleton instance.
        /// </summary>
        public static Logging Instance
        {
            // The first access creates the instance; every later call returns that same object.
            get 
            {
                if(_instance == null)
                    _instance = new Logging();
                
                return _instance;
            }
        }
        
        /// <summary>
        /// Writes the diagnostic message at the TRACE level.
        /// </summary>
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>
        public void Trace(string format, params object[] args)
        {
            // The level methods differ only in the LogLevel they pass; none of them formats the
            // message itself.
            SendToLog(LogLevel.Trace, format, args);
        }

        /// <summary>
        /// Writes the diagnostic message at the DEBUG level.
        /// </summary>        
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>
        public void Debug(string format, params object[] args)
        {
            SendToLog(LogLevel.Debug, format, args);
        }

        /// <summary>
        /// Writes the diagnostic message at the INFO level.
        /// </summary>        
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>
        public void Info(string format, params object[] args)
        {
            SendToLog(LogLevel.Info, format, args);
        }
        
        /// <summary>
        /// Writes the diagnostic message at the WARN level.
        /// </summary>        
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>        
        public void Warn(string format, params object[] args)
        {
            SendToLog(LogLevel.Warn, format, args);
        }

        /// <summary>
        /// Writes the diagnostic message at the ERROR level.
        /// </summary>        
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>        
        public void Error(string format, params object[] args)
        {
            SendToLog(LogLevel.Error, format, args);
        }

        /// <summary>
        /// Writes the diagnostic message at the FATAL level.
        /// </summary>        
        /// <param name="format">The format string to use.</param>
        /// <param name="args">The arguments to the format string.</param>
        public void Fatal(string format, params object[] args)
        {
            SendToLog(LogLevel.Fatal, format, args);
        }
        
        private void SendToLog(LogLevel level, string format, params object[] args)
        {
            // With no logger set, calls return before any formatting, so a bad format string
            // raises nothing here.
            if (_log == null)
            {
                return;
            }
            
            // Format and arguments are handed on unformatted; the logger decides whether and how
            // to combine them.
            _log.Log(level, format, args);
        }
    }
}
