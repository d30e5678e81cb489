/*
 * Checks that a composite trace hands each message to log4net, captured by an in-memory appender,
 * as category, level and formatted text.
 */
using System.Linq;
using Cirrious.CrossCore.Platform;
using garmeTro.Core.Utility.Logging;
using garmeTro.Platform.Win.Utility.Logging;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace garmeTro.Tests.Platform
{
    public class TraceTests
    {
        [Fact]
        public void CompositeTraceHandsFormattedMessagesToLog4Net()
        {
            var trace = new CompositeTrace(new DebugTrace(), new Log4NetTrace());
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);

            trace.Trace(MvxTraceLevel.Warning, "mvx", "saved {0} in {1} ms", "plant.gmt", 12);
            trace.Trace(MvxTraceLevel.Error, "mvx", () => "lazy");
            // A format naming index 1 with one argument fails to format, and the trace is expected
            // to log an error naming the level, format and argument instead of throwing.
            trace.Trace(MvxTraceLevel.Diagnostic, "mvx", "closing {1}", "form");

            var events = appender.GetEvents();
            Assert.Equal(new[] { "mvx:Warning:saved plant.gmt in 12 ms", "mvx:Error:lazy", "mvx:Error:Exception during trace of Diagnostic closing {1} form" },
                events.Select(e => e.RenderedMessage));
            Assert.Equal(log4net.Core.Level.Warn, events[0].Level);
        }
    }
}
