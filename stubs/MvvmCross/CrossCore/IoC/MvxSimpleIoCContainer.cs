// Stand-in for MvvmCross 3's simple IoC container: a later registration replaces an earlier one,
// Func registrations are lazy singletons, types are built by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Cirrious.CrossCore.IoC
{
    public class MvxSimpleIoCContainer
    {
        /// <summary>
        /// The resolver table takes no lock in this stub, whereas MvvmCross's container locks
        /// around its registrations and lookups.
        /// </summary>
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public static MvxSimpleIoCContainer Instance { get; private set; }

        public static MvxSimpleIoCContainer Initialize()
        {
            Instance = new MvxSimpleIoCContainer();
            return Instance;
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            _resolvers[typeof(TInterface)] = () => instance;
        }

        public void RegisterSingleton(Type type, object instance)
        {
            _resolvers[type] = () => instance;
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            var lazy = new Lazy<TInterface>(constructor);
            _resolvers[typeof(TInterface)] = () => lazy.Value;
        }

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            _resolvers[typeof(TInterface)] = () => IocConstruct(typeof(TType));
        }

        public bool CanResolve(Type type)
        {
            return _resolvers.ContainsKey(type);
        }

        public object Resolve(Type type)
        {
            Func<object> resolver;
            // An unregistered type throws InvalidOperationException in this stub, and so does a
            // type with no satisfiable constructor, where MvvmCross throws its own
            // MvxIoCResolveException.
            if (!_resolvers.TryGetValue(type, out resolver))
                throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            return resolver();
        }

        public object IocConstruct(Type type)
        {
            // The constructor with the most parameters that can all be resolved is taken.
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
                throw new InvalidOperationException("No constructor of " + type.FullName + " can be satisfied");
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException exception)
            {
                // The constructor's own exception is passed on, not the reflection wrapper.
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }
    }
}
