// Stand-in for the phone platform: what the platform project registers in the app's container.
using System;
using System.Globalization;
using System.Net;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using Prism;
using Prism.Ioc;

namespace Host
{
    /// <summary>
    /// Registers the platform's services: cookies, keyboard and culture.
    /// </summary>
    public class PlatformInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(ICookieService), new CookieService());
            containerRegistry.RegisterInstance(typeof(IKeyboardService), new KeyboardService());
            containerRegistry.RegisterInstance(typeof(ILocalizeService), new LocalizeService());
        }

        /// <summary>
        /// Clears the browser's cookie store.
        /// </summary>
        private class CookieService : ICookieService
        {
            public void ClearAllCookies() => Browser.Cookies = new CookieContainer();
        }

        /// <summary>
        /// No on-screen keyboard is ever shown, so neither event is raised.
        /// </summary>
        private class KeyboardService : IKeyboardService
        {
            public event EventHandler<KeyboardEventArgs> KeyboardWillShow
            {
                add { }
                remove { }
            }

            public event EventHandler<KeyboardEventArgs> KeyboardWillHide
            {
                add { }
                remove { }
            }
        }

        /// <summary>
        /// The machine's culture.
        /// </summary>
        private class LocalizeService : ILocalizeService
        {
            public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentCulture;
        }
    }
}
