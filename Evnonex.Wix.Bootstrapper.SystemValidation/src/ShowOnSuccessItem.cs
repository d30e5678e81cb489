/*
 * Simulated validation item bound to the "ShowOnSuccessItem" configuration node and exported
 * through MEF. It behaves like Dummy5 apart from its node name and Text. Execute steps progress 0
 * to 99 every 23 ms and completes with Warning. ExecuteHelpAction sets Detail, steps every 45 ms
 * and completes with an Error help result. The help flags request a button with progress and no
 * ring, and the setters discard values.
 */
using System.ComponentModel.Composition;
using System.Threading;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
    [Export(typeof(Evnonex.Wix.BootstrapperApplication.SystemValidation.ISystemValidationItem))]
    public class ShowOnSuccessItem : SystemValidationBase
    {
        /// <summary>
        /// this is used to identify validation items in config.
        /// this is the xml node name in xml-config as well
        /// </summary>
        public override string ValidationItemNodeName { get { return "ShowOnSuccessItem"; } }

        public override bool ShowHelpActionButton { get { return true; } set { } }
        public override bool ShowProgressOnHelpAction { get { return true; } set { } }
        public override bool ShowProgressRingOnHelpAction { get { return false; } set { } }
		public override string HelpActionExecuteText { get { return "executing help.." + GetType().ToString(); } set { } }public override string HelpActionButtonText { get { return "Help me dummy" + GetType().ToString(); } set { } }
		public override void Execute()
		{
			for (int c = 0; c < 100; c++)
			{
				RaiseProgressChanged(c);
				Thread.Sleep(23);
			}
			RaiseCompleted(BootstrapperApplication.SystemValidation.ValidationState.Warning);
		}
        public override void Initialize()
        {
            // Text is set only here, and Initialize runs only for items the configuration leaves
            // active, so a deactivated item keeps Text null.
            this.Text = "ShowOnSuccessItem";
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
