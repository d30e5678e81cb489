/*
 * Simulated validation item for the "Dummy2" configuration node, exported through MEF, whose check
 * ends in a warning and whose help action ends in an error, both without throwing. Each reports
 * progress 0 to 99 in 50 ms steps, about 5 s. The help flags request a button and a progress ring,
 * and the setters discard assigned values.
 */
using System.ComponentModel.Composition;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class Dummy2 : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "Dummy2"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        public override bool ShowProgressOnHelpAction { get { return false; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return true; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			for (int c = 0; c < 100; c++)
			{
				RaiseProgressChanged(c);
				Thread.Sleep(50);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Warning);
		}
        public override void Initialize()
        {
            this.Text = "Dummy2";
         }

        public override void ExecuteHelpAction()
        {
            // Detail is set before the progress loop, so the message is already in place while
            // help is still running; it matches the text later passed to HelpActionCompleted.
            this.Detail = "Finish help" + GetType().ToString();
            for (int c = 0; c < 100; c++)
            {
                RaiseHelpActionProgressChanged(c);
                Thread.Sleep(50);
            }
            RaiseHelpActionCompleted(BootstrapperApplication.SystemValidation.HelpActionResult.Error, "Finish help" + GetType().ToString());
        }
    }
}
