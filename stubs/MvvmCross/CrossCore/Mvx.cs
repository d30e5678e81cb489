// Stand-in for MvvmCross 3's Cirrious.CrossCore: the static Mvx facade over the IoC container and the trace.
using System;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        private static MvxSimpleIoCContainer Container
        {
            // This stub creates the container on first use, whereas the MvvmCross facade needs the
            // IoC provider that setup creates first.
            get { return MvxSimpleIoCContainer.Instance ?? MvxSimpleIoCContainer.Initialize(); }
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Container.RegisterSingleton(instance);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            Container.RegisterSingleton(constructor);
        }

        public static void RegisterSingleton(Type type, object instance)
        {
            Container.RegisterSingleton(type, instance);
        }

        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            Container.RegisterType<TInterface, TType>();
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)Container.IocConstruct(typeof(T));
        }

        public static T Resolve<T>() where T : class
        {
            return (T)Container.Resolve(typeof(T));
        }

        public static bool CanResolve<T>() where T : class
        {
            return Container.CanResolve(typeof(T));
        }

        public static void Trace(string format, params object[] args)
        {
            MvxTrace.Trace(MvxTraceLevel.Diagnostic, format, args);
        }

        public static void Trace(MvxTraceLevel level, string format, params object[] args)
        {
            MvxTrace.Trace(level, format, args);
        }
    }
}
