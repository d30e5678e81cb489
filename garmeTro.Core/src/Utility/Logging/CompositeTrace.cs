using System;
using System.Collections.Generic;

#if VISTA
namespace garmeTro.Core.Utility.Logging
{
    using Cirrious.MvvmCross.Platform;
    using Cirrious.MvvmCross.Platform.Platform;

    public class CompositeTrace : IMvxTrace
    {
        private readonly List<IMvxTrace> _tracers = new List<IMvxTrace>();

        public CompositeTrace(params IMvxTrace[] tracers)
        {
            this._tracers.AddRange(tracers);
        }

        public void Add(IMvxTrace tracer)
        {
            if (this._tracers.Contains(tracer)) return;

            this._tracers.Add(tracer);
        }

        public void Remove(IMvxTrace tracer)
        {
            this._tracers.Remove(tracer);
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message, args);
            }
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message);
            }
        }

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message);
            }
        }
    }
}
#else
namespace garmeTro.Core.Utility.Logging
{
    using Cirrious.CrossCore.Platform;

    public class CompositeTrace : IMvxTrace
    {
        private readonly List<IMvxTrace> _tracers = new List<IMvxTrace>();

        public CompositeTrace(params IMvxTrace[] tracers)
        {
            this._tracers.AddRange(tracers);
        }

        public void Add(IMvxTrace tracer)
        {
            if (this._tracers.Contains(tracer)) return;

            this._tracers.Add(tracer);
        }

        public void Remove(IMvxTrace tracer)
        {
            this._tracers.Remove(tracer);
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message, args);
            }
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message);
            }
        }

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            foreach (var tracer in this._tracers)
            {
                tracer.Trace(level, tag, message);
            }
        }
    }
}
#endif
