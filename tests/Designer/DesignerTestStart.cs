using System;
using System.IO;
using App2;
using Cirrious.CrossCore;
using DesignerStart;
using garmeTro.Core.Entities.Sop;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Platform.Core.Services;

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
            Mvx.RegisterSingleton<ILocalizationService>(new LocalizationService(null));
        }

        /// <summary>Saves the sample workbook (changed by extend first) and opens it as the designer does.</summary>
        protected IStateService OpenSample(Action<SopSetup> extend = null)
        {
            var setup = SampleWorkbook.Create();
            if (extend != null)
                extend(setup);
            var file = Path.Combine(Folder, "plant.garmetro");
            var service = Resolve<IWorkbookService>();
            var access = service.CreateNew(setup);
            service.Save(access, file);
            access.Close();
            var state = Resolve<IStateService>();
            state.CurrentWorkbook = service.Load(file);
            state.CurrentFilePath = file;
            return state;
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
