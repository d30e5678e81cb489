using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Platform.Win;

namespace garmeTro.Tests.Platform
{
    /// <summary>The platform services of 004/005, registered as the report data source's Setup registers them.</summary>
    public static class PlatformRegistration
    {
        public static void Register()
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterType<ISerializer, XmlSerializer>();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.RegisterSingleton<IFileStore>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileSystemService>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileCompressionService>(Mvx.IocConstruct<ZipFileCompressionService>);
            Mvx.RegisterSingleton<ICoreStateService>(Mvx.IocConstruct<CoreStateService>());
            Mvx.RegisterSingleton<IUserIdentityProvider>(Mvx.IocConstruct<UserIdentityProvier>);
            Mvx.RegisterSingleton<IWorkbookService>(Mvx.IocConstruct<WorkbookService>);
            Mvx.RegisterSingleton<IWorkbookServiceStrategiesRegistry>(Mvx.IocConstruct<WorkbookServiceStrategiesRegistry>);
        }
    }
}
