/*
 * Calls a view model's public bool method by name through reflection, feeding it values from an
 * MvvmCross bundle. CallBoolBundleMethods picks the public, non-abstract, bool-returning instance
 * methods with that name and hands one to CallBoolBundleMethod. CallBoolBundleMethod then chooses
 * how to build the arguments from the method's parameters.
 */
using System;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.Platform
{
    public static class AdvancedLifecycleExtensionMethods
    {
        public static bool CallBoolBundleMethods(
            this IMvxViewModel viewModel,
            string methodName, IMvxBundle bundle)
        {
            var methods = viewModel.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == methodName)
                .Where(m => (m.IsPublic && !m.IsAbstract)).Where(m => (m.ReturnType == typeof(bool))).ToList();

            // The loop returns on its first pass, so only the first match is invoked, and no match
            // yields false.
            foreach (var methodInfo in methods)
                return viewModel.CallBoolBundleMethod(methodInfo, bundle);
            return false;
        }

        public static bool CallBoolBundleMethod(this IMvxViewModel viewModel, MethodInfo methodInfo, IMvxBundle bundle)
        {
            var parameterInfos = methodInfo.GetParameters().ToArray();

            if (parameterInfos.Count() == 1)
            {
                // A lone IMvxBundle parameter receives the bundle itself.
                if (parameterInfos[0].ParameterType == typeof(IMvxBundle))
                {
                    return (bool)methodInfo.Invoke(viewModel, new object[] { bundle });
                }
            }

            var parser = Mvx.Resolve<IMvxStringToTypeParser>();

            if (parameterInfos.Count() == 1)
            {
                // A lone parameter whose type the string parser can't handle is filled as a whole
                // object read from the bundle.
                if (!parser.TypeSupported(parameterInfos[0].ParameterType))
                {
                    var single = bundle.Read(parameterInfos[0].ParameterType);
                    return (bool)methodInfo.Invoke(viewModel, new object[] { single });
                }
            }

            // Otherwise one argument is built for each parameter from the bundle, with the view
            // model's type name passed along.
            var argsArray = bundle.CreateArgumentList(parameterInfos, viewModel.GetType().Name).ToArray();
            return (bool)methodInfo.Invoke(viewModel, argsArray);
        }
    }
}
