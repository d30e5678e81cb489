/*
 * Sends MvvmCross trace messages to log4net, prefixing each with its tag and level and mapping the
 * level to a log4net method.
 */
using System;
using Cirrious.CrossCore.Platform;
using log4net;
using log4net.Config;

namespace garmeTro.Platform.Win.Utility.Logging
{
    public class Log4NetTrace : IMvxTrace
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof (Log4NetTrace));

		public Log4NetTrace()
		{			
			// log4net reads its settings from the application configuration file; each new
			// instance reconfigures it.
			XmlConfigurator.Configure();
		}
        
		public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            string formatted;
            try
            {
                formatted = tag + ":" + level + ":" + string.Format(message, args);
                TraceInternal(level, formatted);
            }
            catch (FormatException)
            {
                // On a bad format string the raw message and arguments are logged as an error
                // instead; this replacement format has three placeholders for three values, so it
                // does not fail again.
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1} {2}", level, message, string.Join(", ", args));
            }
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            string formatted = tag + ":" + level + ":" + message;
            TraceInternal(level, formatted);
        }

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            // The delegate is always invoked, even when log4net would drop the message at its
            // level.
            string formatted = tag + ":" + level + ":" + message();
            TraceInternal(level, formatted);
        }
       	
		private static void TraceInternal(MvxTraceLevel level, string msg) 
		{
			// Diagnostic maps to Debug and Warning to Warn; Error and any other level are logged
			// as Error.
			switch( level ) 
			{
				case MvxTraceLevel.Diagnostic:
					logger.Debug  (msg); break;
				case MvxTraceLevel.Warning:
					logger.Warn   (msg); break;
				case MvxTraceLevel.Error:
				default:
					logger.Error  (msg); break;  
			}
		}
	}
}
