using Prism;
using Prism.Ioc;

namespace LantaTix.Base
{
    /// <summary>
    /// Base of the application. It keeps the container in ContainerInstance for code the container
    /// does not build.
    /// </summary>
    public abstract class AppBase : PrismApplicationBase
    {
        #region Properties

        /// <summary>
        /// The running application's container; set when the app registers its types.
        /// </summary>
        public static IContainerProvider ContainerInstance { get; protected set; }

        #endregion

        #region Constructors

        protected AppBase() : this(null)
        {
        }

        protected AppBase(IPlatformInitializer initializer) : base(initializer)
        {
        }

        #endregion

        #region Overrides

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            ContainerInstance = Container;
        }

        #endregion
    }
}
