// The designer's console start: sets the platform up, then starts the application's first view
// model (WorkbenchViewModel, which shows the explorer and the property editor).
// Usage: DesignerStart.exe [file the file dialogs answer with]...
using System;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace DesignerStart
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var view = new ConsoleView(Console.Out);
            foreach (var file in args)
                view.FilesToChoose.Enqueue(file);
            DesignerSetup.Initialize(view);
            Console.WriteLine("starting the designer");
            try
            {
                Mvx.Resolve<IMvxAppStart>().Start();
            }
            catch (Exception exception)
            {
                Console.WriteLine("the start stopped: " + exception.GetType().FullName + ": " + exception.Message);
                if (exception.InnerException != null)
                    Console.WriteLine("  caused by " + exception.InnerException.GetType().FullName + ": " + exception.InnerException.Message);
                return 1;
            }
            if (view.Ended)
                Console.WriteLine("the designer has ended");
            Console.WriteLine("view models shown: " + string.Join(", ", view.Shown.ConvertAll(v => v.GetType().Name)));
            return 0;
        }
    }
}
