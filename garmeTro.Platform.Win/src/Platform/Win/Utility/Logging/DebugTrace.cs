/*
 * Implements the MvvmCross trace interface with methods whose bodies write nothing, so every
 * message sent to this tracer is discarded. The lazy overload never calls its message delegate.
 */
using System;
using System.Diagnostics;
using Cirrious.CrossCore.Platform;

namespace garmeTro.Platform.Win.Utility.Logging
{
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            try
            {
            }
            catch (FormatException)
            {
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
            }
        }
    }
}
