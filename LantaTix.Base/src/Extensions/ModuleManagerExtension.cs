/*
 * Loads a Prism module named after the type's short name without its namespace, so the module must
 * be registered under that class name.
 */
using Prism.Modularity;

namespace LantaTix.Base.Extensions
{
    public static class ModuleManagerExtension
    {
        public static void LoadModule<T>(this IModuleManager manager) where T : IModule
        {
            manager.LoadModule(typeof(T).Name);
        }
    }
}
