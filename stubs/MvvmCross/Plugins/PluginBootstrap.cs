// Stand-in for MvvmCross 3's plugin bootstrap (Cirrious.CrossCore.Plugins, Cirrious.CrossCore.Platform):
// the runner finds IMvxBootstrapAction types in an assembly and runs each; a plugin bootstrap
// action loads its plugin through the plugin's loader.
using System;
using System.Linq;
using System.Reflection;

namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxBootstrapAction
    {
        void Run();
    }

    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public abstract class MvxPluginBootstrapAction<TLoader> : IMvxBootstrapAction where TLoader : IMvxPluginLoader, new()
    {
        public virtual void Run()
        {
            new TLoader().EnsureLoaded();
        }
    }
}

namespace Cirrious.CrossCore.Platform
{
    using Cirrious.CrossCore.Plugins;

    public class MvxBootstrapRunner
    {
        public virtual void Run(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(IMvxBootstrapAction).IsAssignableFrom(t)))
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Messenger
{
    using Cirrious.CrossCore.Plugins;

    /// <summary>Registers the messenger hub as IMvxMessenger.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            Cirrious.CrossCore.Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}
