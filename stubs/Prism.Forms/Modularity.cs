// Stand-in for Prism.Forms: modules (IModule, the module catalog and the module manager).
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }
        public Type ModuleType { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public bool IsInitialized { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        IModuleCatalog AddModule<T>(InitializationMode mode = InitializationMode.WhenAvailable) where T : IModule;
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        /// <summary>
        /// Adds the module under its class name.
        /// </summary>
        public IModuleCatalog AddModule<T>(InitializationMode mode = InitializationMode.WhenAvailable) where T : IModule
        {
            _modules.Add(new ModuleInfo { ModuleName = typeof(T).Name, ModuleType = typeof(T), InitializationMode = mode });
            return this;
        }
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
    }

    /// <summary>
    /// Initializes a module once: created by the container, then RegisterTypes and OnInitialized.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _catalog;
        private readonly IContainerRegistry _registry;
        private readonly IContainerProvider _provider;

        public ModuleManager(IModuleCatalog catalog, UnityContainerExtension container)
        {
            _catalog = catalog;
            _registry = container;
            _provider = container;
        }

        /// <summary>
        /// Initializes the modules added as WhenAvailable.
        /// </summary>
        public void Run()
        {
            foreach (var module in _catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
                Initialize(module);
        }

        public void LoadModule(string moduleName)
        {
            // A name not in the catalog makes First throw InvalidOperationException here, where
            // Prism throws ModuleNotFoundException; modules a module depends on are not loaded
            // first either.
            Initialize(_catalog.Modules.First(m => m.ModuleName == moduleName));
        }

        private void Initialize(ModuleInfo moduleInfo)
        {
            if (moduleInfo.IsInitialized)
                return;
            moduleInfo.IsInitialized = true;
            var module = (IModule)_provider.Resolve(moduleInfo.ModuleType);
            module.RegisterTypes(_registry);
            module.OnInitialized(_provider);
        }
    }
}
