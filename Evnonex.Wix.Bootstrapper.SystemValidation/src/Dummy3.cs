/*
 * Simulated validation item for the "Dummy3" configuration node, exported through MEF. Execute
 * reports progress 0 to 99 every 60 ms (about 6 s) and completes with Error. ExecuteHelpAction
 * sets Detail, steps every 30 ms (about 3 s) and completes with an Error help result. Neither
 * method throws. The help flags ask for a button with a progress ring, and the property setters
 * ignore assignments.
 */
using System.ComponentModel.Composition;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class Dummy3 : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "Dummy3"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        public override bool ShowProgressOnHelpAction { get { return false; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return true; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			for (int c = 0; c < 100; c++)
			{
				// Handlers run synchronously on whatever thread called Execute, so the 60 ms
				// sleeps block that same thread.
				RaiseProgressChanged(c);
				Thread.Sleep(60);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Error);
		}
        public override void Initialize()
        {
            this.Text = "Dummy3";
         }

        public override void ExecuteHelpAction()
        {
            this.Detail = "Finish help" + GetType().ToString();
            for (int c = 0; c < 100; c++)
            {
                RaiseHelpActionProgressChanged(c);
                Thread.Sleep(30);
            }
            RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult.Error, "Finish help" + GetType().ToString());
        }
    }
}
