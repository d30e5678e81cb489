// The designer's platform setup, done here because the WPF desktop host is not rebuilt: builds the
// container, registers the platform services of garmeTro.Platform.Core and .Win and the console view layer, then lets the
// application register its own services.
using App2;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.Views;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Core.Utility.Logging;
using garmeTro.Designer.Core;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.Settings;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Platform.Win;
using garmeTro.Platform.Win.Utility.Logging;

namespace DesignerStart
{
    public static class DesignerSetup
    {
        public static void Initialize(ConsoleView view)
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton<IMvxTrace>(new CompositeTrace(new DebugTrace(), new Log4NetTrace()));
            MvxTrace.Initialize();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.RegisterSingleton<IMvxStringToTypeParser>(new MvxStringToTypeParser());

            // The platform services, as the report data source's Setup registers them; the
            // designer's state service is the core state service too.
            Mvx.RegisterSingleton<IFileStore>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileSystemService>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileCompressionService>(Mvx.IocConstruct<ZipFileCompressionService>);
            Mvx.RegisterSingleton<IUserIdentityProvider>(Mvx.IocConstruct<UserIdentityProvier>);
            Mvx.RegisterSingleton<IWorkbookService>(Mvx.IocConstruct<WorkbookService>);
            Mvx.RegisterSingleton<ISettingsService>(Mvx.IocConstruct<SettingsService>());
            Mvx.RegisterSingleton<ICoreStateService>(() => Mvx.Resolve<IStateService>());

            // The view layer.
            Mvx.RegisterSingleton<IMvxViewPresenter>(view);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(view);
            Mvx.RegisterSingleton<IDialogService>(view);
            Mvx.RegisterSingleton<IMessageBoxService>(view);
            Mvx.RegisterSingleton<IFileDialogService>(view);
            Mvx.RegisterSingleton<IClipboardService>(view);
            Mvx.RegisterSingleton<IEnvironmentInformation>(view);

            new App().Initialize();
        }
    }
}
