/*
 * Simulated validation item for the "Dummy4" configuration node, exported through MEF, whose help
 * action is the one that succeeds. Execute steps progress 0 to 99 every 30 ms (about 3 s) and
 * completes with Warning. ExecuteHelpAction sets Detail, steps every 50 ms (about 5 s) and
 * completes with Success. The property setters ignore assigned values.
 */
using System.ComponentModel.Composition;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class Dummy4 : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "Dummy4"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        /// <summary>
        /// Progress on help is switched on and the progress ring off, the reverse of Dummy1 to
        /// Dummy3.
        /// </summary>
        public override bool ShowProgressOnHelpAction { get { return true; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return false; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			for (int c = 0; c < 100; c++)
			{
				RaiseProgressChanged(c);
				Thread.Sleep(30);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Warning);
		}
        public override void Initialize()
        {
            this.Text = "Dummy4";
         }

        public override void ExecuteHelpAction()
        {
            this.Detail = "Finish help" + GetType().ToString();
            for (int c = 0; c < 100; c++)
            {
                RaiseHelpActionProgressChanged(c);
                Thread.Sleep(50);
            }
            // The message argument is passed even on Success, e.g. "Finish
            // helpEvnonex.Wix.Bootstrapper.SystemValidation.Dummy4".
            RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult.Success, "Finish help" + GetType().ToString());
        }
    }
}
