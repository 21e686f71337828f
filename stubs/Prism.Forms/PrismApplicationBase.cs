// Stand-in for Prism.Forms: the application base. It builds the container (Unity), lets the
// platform, the app and the modules register their types, then calls OnInitialized.
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>
    /// What the platform project registers before the app does.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly UnityContainerExtension _container;

        protected PrismApplicationBase() : this(null)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            _container = new UnityContainerExtension(new UnityContainer());
            Container = _container;
            _container.RegisterInstance(typeof(UnityContainerExtension), _container);
            _container.RegisterInstance(typeof(IContainerProvider), _container);
            _container.RegisterInstance(typeof(IContainerRegistry), _container);
            _container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            _container.RegisterSingleton(typeof(IModuleCatalog), typeof(ModuleCatalog));
            _container.RegisterSingleton(typeof(IModuleManager), typeof(ModuleManager));
            _container.Register(typeof(INavigationService), typeof(PageNavigationService));

            // A view model gets a navigation service of its own, bound to its page.
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
                _container.Resolve(type, (typeof(INavigationService),
                    new PageNavigationService(_container) { Page = view as Page })));

            platformInitializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            NavigationService = new PageNavigationService(_container);

            ConfigureModuleCatalog(Container.Resolve<IModuleCatalog>());
            Container.Resolve<IModuleManager>().Run();

            OnInitialized();
        }

        /// <summary>
        /// The running application.
        /// </summary>
        public new static PrismApplicationBase Current => Application.Current as PrismApplicationBase;

        public IContainerProvider Container { get; }

        /// <summary>
        /// Navigation from the page on screen.
        /// </summary>
        public INavigationService NavigationService { get; protected set; }

        protected virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected virtual void OnInitialized()
        {
        }
    }
}
