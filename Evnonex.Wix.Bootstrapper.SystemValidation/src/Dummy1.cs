/*
 * Simulated validation item for the "Dummy1" configuration node, exported through MEF, that drives
 * the host's failure paths. Execute and ExecuteHelpAction each report progress 0 to 99, raise
 * their completion event with Error, then throw. The help flags ask for a button and a progress
 * ring, every setter discards its value, and the help texts append the full type name.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class Dummy1 : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "Dummy1"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        public override bool ShowProgressOnHelpAction { get { return false; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return true; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			// About 100 × 30 ms = 3 s; 100 itself is never reported.
			for (int c = 0; c < 100; c++)
			{
				RaiseProgressChanged(c);
				Thread.Sleep(30);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Error);
            // Completed with Error has already reached listeners before this exception propagates
            // to the caller of Execute.
            throw new Exception("This is from dummy 1");
		}
        public override void Initialize()
        {
            this.Text = "Dummy1";
        }
        public override void ExecuteHelpAction()
        {
            for (int c = 0; c < 100; c++)
            {
                RaiseHelpActionProgressChanged(c);
                Thread.Sleep(50);
            }
            RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult.Error, "Finish help" + GetType().ToString());
            throw new Exception("execute help");
        }
    }
}
