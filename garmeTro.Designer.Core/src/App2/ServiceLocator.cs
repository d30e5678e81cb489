/*
 * Gives one shared locator that forwards lookups and registrations to the MvvmCross Mvx container.
 * Lookups resolve by the generic type argument, and registrations store the object as a singleton.
 */
using System.Diagnostics;
using Cirrious.CrossCore;

namespace App2
{
    public class ServiceLocator
    {
        private ServiceLocator()
        {
        }

        public static readonly ServiceLocator Instance = new ServiceLocator();

        public ServiceType GetService<ServiceType>(string typeName) where ServiceType : class
        {
            return Mvx.Resolve<ServiceType>();
        }

        public ServiceType GetService<ServiceType>() where ServiceType : class
        {
            return Mvx.Resolve<ServiceType>();
        }

        public void Register(object objToRegister)
        {
            // The key is the runtime type, so a derived instance can be resolved only as its own
            // type here.
            Mvx.RegisterSingleton(objToRegister.GetType(), objToRegister);
        }

        public void Register(string typeKey, object objToRegister)
        {
            if (Debugger.IsAttached) Debugger.Break();
            Register(objToRegister);
        }

        public void Clear()
        {
        }

        public void Register<T>(T objToRegister)
        {
            // The key is T rather than the runtime type, so Register<IBase>(impl) makes impl
            // resolvable as IBase.
            Mvx.RegisterSingleton(typeof(T), objToRegister);
        }
    }
}
