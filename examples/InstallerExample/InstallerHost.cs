// The bootstrapper UI host's part, done here because the host is not rebuilt: composes Evnonex.Wix.Bootstrapper.SystemValidation's
// items with MEF and the five "Evnonex.*" exports, runs their OnLoad, and loads Evnonex.DummyLicenseValidator's LicenseValidator by type.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Evnonex.Wix.BootstrapperApplication;
using Evnonex.Wix.BootstrapperApplication.SystemValidation;
using Evnonex.Wix.BootstrapperApplication.Utilities;
using Evnonex.Wix.Bootstrapper.SystemValidation;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerExample
{
    public static class InstallerHost
    {
        public const string LicenseValidatorType = "Evnonex.DummyLicenseValidator.LicenseValidator, Evnonex.DummyLicenseValidator";

        /// <summary>
        /// Composes every exported item, runs OnLoad on each and returns them ordered by Position.
        /// The Engine's log lines go to <paramref name="log"/>.
        /// </summary>
        public static List<ISystemValidationItem> LoadItems(XmlNode configurationNode, TextWriter log)
        {
            // The real WiX Engine is built by the bootstrapper over its engine interface; its constructor is internal.
            Engine engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new WriterBootstrapperEngine(log) }, null);

            CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(SystemValidationBase).Assembly));
            container.ComposeExportedValue<Engine>("Evnonex.Engine", engine);
            container.ComposeExportedValue<CultureInfo>("Evnonex.Culture", CultureInfo.CurrentCulture);
            container.ComposeExportedValue<XmlNode>("Evnonex.ConfigurationXmlNode", configurationNode);
            container.ComposeExportedValue<Model>("Evnonex.Model", new Model());
            container.ComposeExportedValue<IntPtr>("Evnonex.MainWindowHandle", IntPtr.Zero);

            List<ISystemValidationItem> items = container.GetExportedValues<ISystemValidationItem>().ToList();
            foreach (ISystemValidationItem item in items)
            {
                item.OnLoad();
            }
            return items.OrderBy(i => i.Position).ToList();
        }

        public static ILicenseValidator LoadLicenseValidator()
        {
            return (ILicenseValidator)Activator.CreateInstance(Type.GetType(LicenseValidatorType, true));
        }
    }
}
