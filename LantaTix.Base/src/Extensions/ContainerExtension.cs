using Prism.Ioc;

namespace LantaTix.Base.Extensions
{
    public static class ContainerExtension
    {
        /// <summary>
        /// Resolves T, or gives default when there is no container or T is not registered.
        /// </summary>
        public static T TryToResolve<T>(this IContainerProvider container)
        {
            return container != null && container.IsRegistered(typeof(T)) ? (T)container.Resolve(typeof(T)) : default;
        }
    }
}
