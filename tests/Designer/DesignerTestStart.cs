using System;
using System.IO;
using App2;
using Cirrious.CrossCore;
using DesignerStart;
using garmeTro.Designer.Core.Interfaces;

namespace garmeTro.Tests.Designer
{
    /// <summary>
    /// Sets the designer up as its start does. The text provider behind the localization service
    /// cannot be built here (its builder reads the hidden strings), so the localization service is
    /// built without one; the paths the tests take ask it for no text.
    /// </summary>
    public class DesignerTestStart : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly ConsoleView View;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DesignerTestStart()
        {
            Directory.CreateDirectory(Folder);
            View = new ConsoleView(Output);
            DesignerSetup.Initialize(View);
            Mvx.RegisterSingleton<ILocalizationService>(new LocalizationService2(null));
        }

        public T Resolve<T>() where T : class
        {
            return Mvx.Resolve<T>();
        }

        public T Construct<T>() where T : class
        {
            return Mvx.IocConstruct<T>();
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
