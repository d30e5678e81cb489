// Stand-in for MvvmCross 3's trace (Cirrious.CrossCore.Platform): levels, the trace interface and
// the static router that hands messages to the registered IMvxTrace.
using System;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, Func<string> message);
        void Trace(MvxTraceLevel level, string tag, string message);
        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }

    public static class MvxTrace
    {
        private const string Tag = "mvx";
        private static IMvxTrace _realTrace;

        public static void Initialize()
        {
            _realTrace = (IMvxTrace)MvxSimpleIoCContainer.Instance.Resolve(typeof(IMvxTrace));
        }

        public static void Trace(MvxTraceLevel level, string message, params object[] args)
        {
            if (_realTrace != null)
                _realTrace.Trace(level, Tag, message, args);
        }
    }
}
