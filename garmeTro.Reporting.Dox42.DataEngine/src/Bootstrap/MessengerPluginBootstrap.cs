/*
 * Bootstrap action that the MvvmCross bootstrap runner finds in this assembly and uses to load the
 * Messenger plugin's loader.
 */
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Reporting.Dox42.DataEngine.Bootstrap
{
    public class MessengerPluginBootstrap
        : MvxPluginBootstrapAction<PluginLoader>
    {
        public MessengerPluginBootstrap()
        {
        }
    }
}
