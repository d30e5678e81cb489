/*
 * Simulated validation item for the "Dummy5" configuration node, exported through MEF. Execute
 * steps progress 0 to 99 every 23 ms, about 2.3 s, and completes with Warning. ExecuteHelpAction
 * sets Detail, steps every 45 ms, about 4.5 s, and completes with an Error help result. Help shows
 * progress rather than a ring, and the property setters ignore assigned values.
 */
using System.ComponentModel.Composition;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class Dummy5 : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "Dummy5"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        public override bool ShowProgressOnHelpAction { get { return true; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return false; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			for (int c = 0; c < 100; c++)
			{
				// Percent values go 0, 1, … 99; the loop ends before 100, and the end is signalled
				// by RaiseCompleted instead.
				RaiseProgressChanged(c);
				Thread.Sleep(23);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Warning);
		}
        public override void Initialize()
        {
            this.Text = "Dummy5";
        }
        public override void ExecuteHelpAction()
        {
            this.Detail = "Finish help" + GetType().ToString();
            for (int c = 0; c < 100; c++)
            {
                RaiseHelpActionProgressChanged(c);
                Thread.Sleep(45);
            }
            RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult.Error, "Finish help" + GetType().ToString());
		}

    }
}
