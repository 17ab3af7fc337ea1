// Stand-in for the XLabs.Ioc package: a resolver that builds singletons by constructor injection,
// handing the work on to Microsoft.Extensions.DependencyInjection.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public static class Resolver
    {
        private static IResolver _resolver;

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            if (_resolver == null) throw new InvalidOperationException("No resolver has been set.");
            return _resolver.Resolve<T>();
        }
    }

    /// <summary>
    /// Every registration is a singleton, built on first resolve from its widest constructor.
    /// </summary>
    public class SimpleContainer
    {
        private readonly ServiceCollection _services = new ServiceCollection();

        public SimpleContainer Register<TService, TImplementation>() where TService : class where TImplementation : class, TService
        {
            _services.AddSingleton<TService, TImplementation>();
            return this;
        }

        public SimpleContainer Register<TService>() where TService : class
        {
            _services.AddSingleton<TService>();
            return this;
        }

        public IResolver GetResolver()
        {
            return new ServiceResolver(_services.BuildServiceProvider());
        }

        private class ServiceResolver : IResolver
        {
            private readonly IServiceProvider _provider;

            public ServiceResolver(IServiceProvider provider)
            {
                _provider = provider;
            }

            public T Resolve<T>() where T : class
            {
                return _provider.GetService<T>();
            }
        }
    }
}
