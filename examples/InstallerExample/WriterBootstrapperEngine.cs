// Plain implementation of WiX's engine interface (the native bootstrapper engine is not here), over which the real
// Engine class is built: it writes the log lines to a writer (the console in the example). The items call nothing else.
using System;
using System.IO;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerExample
{
    /// <summary>
    /// Only Log does anything; every other member of the engine interface throws
    /// NotSupportedException. An item that reaches the engine for anything but logging fails there,
    /// and inside Execute or the help action Program.Run prints the message instead of stopping.
    /// </summary>
    public class WriterBootstrapperEngine : IBootstrapperEngine
    {
        /// <summary>
        /// The writer belongs to the caller and is never disposed here; InstallerHost passes in the
        /// log writer it was given.
        /// </summary>
        private readonly TextWriter _log;

        public WriterBootstrapperEngine(TextWriter log)
        {
            _log = log;
        }

        /// <summary>
        /// Each call writes one line, with the level's enum name in brackets before the unchanged
        /// message, so lines of every level go to the same writer unfiltered.
        /// </summary>
        public void Log(LogLevel level, string wzMessage)
        {
            _log.WriteLine("[engine log " + level + "] " + wzMessage);
        }

        public void GetPackageCount(out int pcPackages) { throw new NotSupportedException(); }
        /// <summary>
        /// Variable reads, string formatting and condition evaluation throw before any out or ref
        /// parameter is set, which C# permits for out parameters when the method ends by throwing.
        /// </summary>
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotSupportedException(); }
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { throw new NotSupportedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotSupportedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        /// <summary>
        /// Setting variables throws too, so nothing an item writes into the engine is kept.
        /// </summary>
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        public void SetVariableString(string wzVariable, IntPtr wzValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
        public void CloseSplashScreen() { throw new NotSupportedException(); }
        /// <summary>
        /// Detect, Plan, Elevate, Apply and Quit throw as well, so no install run can be driven
        /// through this engine.
        /// </summary>
        public void Detect(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Plan(LaunchAction action) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Apply(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Quit(int dwExitCode) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
    }
}
