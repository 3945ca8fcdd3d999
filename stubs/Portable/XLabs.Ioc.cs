// Stand-in for the XLabs.Ioc library (not served here): a small working container with the
// members this project calls. Register an instance or a factory, then resolve it by type.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public interface IDependencyContainer
    {
        IDependencyContainer Register<T>(T instance) where T : class;
        IDependencyContainer Register<T>(Func<IResolver, T> factory) where T : class;
        IResolver GetResolver();
    }

    public class SimpleContainer : IDependencyContainer, IResolver
    {
        readonly Dictionary<Type, Func<IResolver, object>> _factories = new Dictionary<Type, Func<IResolver, object>>();

        public IDependencyContainer Register<T>(T instance) where T : class
        {
            _factories[typeof(T)] = r => instance;
            return this;
        }

        public IDependencyContainer Register<T>(Func<IResolver, T> factory) where T : class
        {
            _factories[typeof(T)] = r => factory(r);
            return this;
        }

        public IResolver GetResolver()
        {
            return this;
        }

        public T Resolve<T>() where T : class
        {
            Func<IResolver, object> factory;
            return _factories.TryGetValue(typeof(T), out factory) ? (T)factory(this) : null;
        }
    }

    public static class Resolver
    {
        static IResolver _resolver;

        public static bool IsSet { get { return _resolver != null; } }

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            if (_resolver == null)
                throw new InvalidOperationException("Resolver is not set");
            return _resolver.Resolve<T>();
        }
    }
}
