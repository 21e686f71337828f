// Stand-in for Prism.Forms: the container abstraction (IContainerRegistry, IContainerProvider) and
// its registration helpers. The Unity container does the work.
using System;
using Prism.Mvvm;
using Unity;
using Unity.Injection;
using Unity.Resolution;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
        bool IsRegistered(Type type);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
        bool IsRegistered(Type type);
    }

    /// <summary>
    /// Both sides of the application's container, over one Unity container.
    /// </summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.RegisterType(from, to, name);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterSingleton(from, to);
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }

        public bool IsRegistered(Type type)
        {
            return Instance.IsRegistered(type);
        }

        public object Resolve(Type type)
        {
            return Instance.Resolve(type);
        }

        public object Resolve(Type type, string name)
        {
            return Instance.Resolve(type, name);
        }

        /// <summary>
        /// Resolves with the given instances standing in for their types wherever they are needed.
        /// </summary>
        public object Resolve(Type type, params (Type Type, object Instance)[] overrides)
        {
            var resolverOverrides = new ResolverOverride[overrides.Length];
            for (var i = 0; i < overrides.Length; i++)
                resolverOverrides[i] = new DependencyOverride(overrides[i].Type, overrides[i].Instance);
            return Instance.Resolve(type, resolverOverrides);
        }
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider container)
        {
            return (T)container.Resolve(typeof(T));
        }

        public static bool IsRegistered<T>(this IContainerProvider container)
        {
            return container.IsRegistered(typeof(T));
        }

        public static IContainerRegistry Register<T>(this IContainerRegistry container)
        {
            return container.Register(typeof(T), typeof(T));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry container) where TTo : TFrom
        {
            return container.Register(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry container)
        {
            return container.RegisterSingleton(typeof(T), typeof(T));
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry container) where TTo : TFrom
        {
            return container.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry container, T instance)
        {
            return container.RegisterInstance(typeof(T), instance);
        }

        public static bool IsRegistered<T>(this IContainerRegistry container)
        {
            return container.IsRegistered(typeof(T));
        }

        /// <summary>
        /// Makes the page navigable under the name (the page type's name when none is given).
        /// </summary>
        public static void RegisterForNavigation(this IContainerRegistry container, Type viewType, string name = null)
        {
            // Navigation fills the page, so a page with a parameterless constructor is made with it
            // (else a NavigationPage would get a blank root page from the container).
            if (container is UnityContainerExtension unity && viewType.GetConstructor(Type.EmptyTypes) != null)
                unity.Instance.RegisterType(typeof(object), viewType, name ?? viewType.Name, new InjectionConstructor());
            else
                container.Register(typeof(object), viewType, name ?? viewType.Name);
        }

        public static void RegisterForNavigation<TView>(this IContainerRegistry container, string name = null)
        {
            // Unlike Prism, the page is not also recorded in a page-navigation registry, and a
            // page with a parameterless constructor is bound to that constructor instead of
            // letting Unity pick the longest one.
            container.RegisterForNavigation(typeof(TView), name);
        }

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry container, string name = null)
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            container.RegisterForNavigation(typeof(TView), name);
        }
    }
}
