// Example start of the installer plug-ins: does the bootstrapper UI host's part for Evnonex.Wix.Bootstrapper.SystemValidation's items and Evnonex.DummyLicenseValidator's validator.
// Usage: InstallerExample.exe <configuration.xml> <licence key>
using System;
using System.Xml;
using Evnonex.Wix.BootstrapperApplication.SystemValidation;
using Evnonex.Wix.BootstrapperApplication.Utilities;

namespace InstallerExample
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 unless given exactly two arguments, and 0 once every item and the licence
        /// check have run. An exception from loading the XML, from LoadItems or from the validator
        /// is not caught and ends the program.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: InstallerExample.exe <configuration.xml> <licence key>");
                return 2;
            }
            XmlDocument configuration = new XmlDocument();
            configuration.Load(args[0]);

            // The items come back sorted by Position with OnLoad already run, so the Deactivated,
            // Position and Text printed here are the values OnLoad left.
            foreach (ISystemValidationItem item in InstallerHost.LoadItems(configuration.DocumentElement, Console.Out))
            {
                Console.WriteLine(item.ValidationItemNodeName + ": Deactivated=" + item.Deactivated + " Position=" + item.Position + " Text=" + item.Text);
                if (item.Deactivated)
                {
                    continue;
                }
                // The handlers are attached before Execute and the help action run, so progress
                // and completion raised while they run are printed; both progress events share
                // PrintProgress.
                item.ProgressChanged += (s, e) => PrintProgress(e.Percent);
                item.Completed += (s, e) => Console.WriteLine("  Completed: " + e.State);
                item.HelpActionProgressChanged += (s, e) => PrintProgress(e.Percent);
                item.HelpActionCompleted += (s, e) => Console.WriteLine("  HelpActionCompleted: " + e.Result + " (" + e.ErrorMessage + ")");

                Console.Write("  Execute progress:");
                // Run catches what Execute throws, so the help action still runs and the loop goes
                // on to the next item.
                Run(item.Execute);
                Console.Write("  " + item.HelpActionExecuteText + " progress:");
                Run(item.ExecuteHelpAction);
                Console.WriteLine("  Detail: " + item.Detail);
            }

            ILicenseValidator validator = InstallerHost.LoadLicenseValidator();
            Console.WriteLine("Machine key: " + validator.GetMachineKey());
            Console.WriteLine("Licence key " + args[1] + " valid: " + validator.IsKeyValid(args[1]));
            return 0;
        }

        private static void PrintProgress(int percent)
        {
            // Only multiples of ten are printed on the open line, and 99 ends it: reports of 0 to
            // 99 give " 0 10 20 ... 90 99" and then a line break.
            if (percent % 10 == 0)
            {
                Console.Write(" " + percent);
            }
            if (percent == 99)
            {
                Console.WriteLine(" 99");
            }
        }

        /// <summary>
        /// Catches every exception from the action and prints its message on its own line, so the
        /// caller carries on.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine("  threw: " + ex.Message);
            }
        }
    }
}
