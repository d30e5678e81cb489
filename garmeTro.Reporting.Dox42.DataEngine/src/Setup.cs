/*
 * Singleton that sets up the MvvmCross IoC container once, when Instance is first read. The order
 * matters. The container comes first. Bootstrap actions in this assembly run next, including the
 * messenger plugin. The trace is registered before MvxTrace.Initialize. Services are registered
 * last, and those built at once need their dependencies already in place.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;

using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Core.Utility.Logging;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Platform.Core.Services.Settings;

using garmeTro.Platform.Win;
using garmeTro.Platform.Win.Utility.Logging;

using Cirrious.CrossCore.Platform;

using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class Setup
    {
        public static readonly Setup Instance = new Setup();

        private Setup()
        {
            Initialize();
        }
        private void Initialize()
        {
            //Setup container
            MvxSimpleIoCContainer.Initialize();

            //Load Bootstrap actions
            var runner = new MvxBootstrapRunner();
            runner.Run(GetType().Assembly);

            // This registers a factory, so the composite trace is built only when it is first
            // resolved.
            Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace);

            MvxTrace.Initialize();

            Mvx.RegisterType<ISerializer, XmlSerializer>();

            //Required for Cirrious plugins events
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());

            // Registrations given a method group build their object lazily on first resolve;
            // IFileStore and IFileSystemService are registered separately, so each gets its own
            // FileSystemService instance.
            Mvx.RegisterSingleton<IFileStore>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileSystemService>(Mvx.IocConstruct<FileSystemService>);
            Mvx.RegisterSingleton<IFileCompressionService>(Mvx.IocConstruct<ZipFileCompressionService>);

            // The trailing parentheses build this CoreStateService right away; any dependency it
            // needs from the container must already be registered above.
            Mvx.RegisterSingleton<ICoreStateService>(Mvx.IocConstruct<CoreStateService>());

            Mvx.RegisterSingleton<IUserIdentityProvider>(Mvx.IocConstruct<UserIdentityProvier>);
            Mvx.RegisterSingleton<IWorkbookService>(Mvx.IocConstruct<WorkbookService>);
            Mvx.RegisterSingleton<IWorkbookServiceStrategiesRegistry>(Mvx.IocConstruct<WorkbookServiceStrategiesRegistry>);

            // Also built at once, so it comes after every service it could need.
            Mvx.RegisterSingleton<ISettingsService>(Mvx.IocConstruct<SettingsService>());
        }

        protected IMvxTrace CreateDebugTrace()
        {
            // Each trace message goes to both the debug output and log4net.
            return new CompositeTrace(new DebugTrace(),
                                      new Log4NetTrace());
        }
    }
}
