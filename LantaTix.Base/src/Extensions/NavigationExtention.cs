using System;
using System.Threading.Tasks;
using LantaTix.Base.Helpers;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace LantaTix.Base.Extensions
{
    public static class NavigationExtention
    {
        #region Properties/Fields

        /// <summary>
        /// When non-null, NavigateFromMenu uses this service instead of the one it is called on. No
        /// other method here reads it.
        /// </summary>
        public static INavigationService NavigationService = null;

        /// <summary>
        /// Navigation parameter keys; the strings are the ConstantHelper ones.
        /// </summary>
        public const string WorkItemUiModelNavigationParameter = ConstantHelper.WorkItemUiModel;

        public const string TagNavigationParameter = ConstantHelper.Tag;

        public const string NewLinkNavigationParameter = ConstantHelper.NewLinkNavigationParameter;

        #endregion

        #region Registrations

        /// <summary>
        /// The navigation key is TViewModel's FullName, not the view's name, which is why the
        /// navigate helpers below use typeof(TViewModel).FullName as path segments. The view model
        /// is mapped to the view type's ToString() so the locator can bind it when the page is
        /// created.
        /// </summary>
        public static void RegisterTypeForViewModelNavigation<TView, TViewModel>(this IContainerRegistry container)
            where TView : Page
            where TViewModel : class
        {
            var viewType = typeof(TView);
            ViewModelLocationProvider.Register(viewType.ToString(), typeof(TViewModel));
            container.RegisterForNavigation(viewType, typeof(TViewModel).FullName);
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Relative path of a single segment, so the page is pushed onto the current stack rather
        /// than replacing it.
        /// </summary>
        public static Task<INavigationResult> Navigate<TViewModel>(this INavigationService navigationService,
            NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            where TViewModel : BindableBase
        {
            return navigationService.NavigateAsync(typeof(TViewModel).FullName, parameters,
                useModalNavigation, animated);
        }

        public static Task<INavigationResult> ResetNavigation<TMenuViewModel, TNavigationViewModel, TViewModel>(
            this INavigationService navigationService, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true, params string[] deepNavigation)
            where TViewModel : BindableBase
        {
            var navigationString = "app:///" + typeof(TMenuViewModel).FullName
                                             + "/" + typeof(TNavigationViewModel).FullName
                                             + "/" + typeof(TViewModel).FullName;

            var navigationUri = GetPathForAblosuteDeepNavigation(navigationString, deepNavigation);


            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }

        /// <summary>
        /// Same path as the generic overload, but the last segment comes from a runtime Type, so
        /// viewModel must not be null.
        /// </summary>
        public static Task<INavigationResult> ResetNavigation<TMenuViewModel, TNavigationViewModel>(
            this INavigationService navigationService, Type viewModel, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true, params string[] deepNavigation)
        {
            var navigationString = "app:///" + typeof(TMenuViewModel).FullName
                                             + "/" + typeof(TNavigationViewModel).FullName
                                             + "/" + viewModel.FullName;

            var navigationUri = GetPathForAblosuteDeepNavigation(navigationString, deepNavigation);

            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }


        /// <summary>
        /// Resets to a single root page, with optional deeper segments appended after it.
        /// </summary>
        public static Task<INavigationResult> ResetNavigation<TViewModel>(this INavigationService navigationService,
            NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true,
            params string[] deepNavigation)
        {
            var navigationString = "app:///" + typeof(TViewModel).FullName;
            var navigationUri = GetPathForAblosuteDeepNavigation(navigationString, deepNavigation);

            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }

        /// <summary>
        /// Builds an absolute path, so the stack is rebuilt as just the navigation page with the
        /// given view model on top.
        /// </summary>
        public static Task<INavigationResult> StartFromCurrentPage<TNavigationViewModel>(
            this INavigationService navigationService, Type viewModel, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
        {
            var navigationUri =
                "app:///" + typeof(TNavigationViewModel).FullName + "/" + viewModel.FullName;

            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }

        public static Task<INavigationResult> StartFromCurrentPage<TNavigationViewModel, TViewModel>(
            this INavigationService navigationService, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
            where TViewModel : BindableBase
        {
            var navigationUri =
                "app:///" + typeof(TNavigationViewModel).FullName + "/" + typeof(TViewModel).FullName;

            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }

        /// <summary>
        /// The selectedTab query value names the tab's view model by its full name, which Prism
        /// uses to choose the tab shown first in a tabbed page.
        /// </summary>
        public static Task<INavigationResult> StartFromCurrentTab<TNavigationViewModel, TViewModel, TTabViewModel>(
            this INavigationService navigationService, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
            where TViewModel : BindableBase
            where TTabViewModel : BindableBase
        {
            var navigationUri =
                "app:///" + typeof(TNavigationViewModel).FullName + "/" + typeof(TViewModel).FullName
                                                                    + "?selectedTab=" + typeof(TTabViewModel)
                                                                    .FullName;

            return navigationService.NavigateAsync(navigationUri, parameters, useModalNavigation, animated);
        }


        public static Task<INavigationResult> NavigateFromMenu<TNavigationViewModel, TViewModel>(
            this INavigationService navigationService, NavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
            where TViewModel : BindableBase
        {
            // Closes the flyout whether MainPage is the master-detail page itself or a navigation
            // page whose current page is one. Any other shape of MainPage is left as it is.
            if (Application.Current.MainPage is MasterDetailPage menuView)
                menuView.IsPresented = false;
            else if (Application.Current.MainPage is NavigationPage navigationPage)
                if (navigationPage.CurrentPage is MasterDetailPage innerMenuView)
                    innerMenuView.IsPresented = false;

            if (NavigationService != null)
                navigationService = NavigationService;

            return navigationService.NavigateAsync(
                typeof(TNavigationViewModel).FullName + "/" + typeof(TViewModel).FullName, parameters,
                useModalNavigation, animated);
        }

        /// <summary>
        /// Returns the text after the last dot, cut at the last '?' when that comes later. For
        /// example, "App.Views.HomeViewModel?id=1" gives dot index 9 and '?' index 23, so
        /// Substring(10, 13) returns "HomeViewModel". When neither character is present, both
        /// indexes are -1 and the whole string is returned.
        /// </summary>
        public static string CurrentPageFromNavigationUriPath(this string navigationUriPath)
        {
            var lastIndexOfDot = navigationUriPath.LastIndexOf('.');
            var lastIndexOfQuestionMark = navigationUriPath.LastIndexOf('?');
            if (lastIndexOfDot < lastIndexOfQuestionMark)
                return navigationUriPath.Substring(lastIndexOfDot + 1,
                    lastIndexOfQuestionMark - lastIndexOfDot - 1);

            return navigationUriPath.Substring(lastIndexOfDot + 1,
                navigationUriPath.Length - lastIndexOfDot - 1);
        }

        #endregion

        #region Private methode

        private static Uri GetPathForAblosuteDeepNavigation(string navigationString, params string[] deepNavigation)
        {
            if (navigationString != null && deepNavigation != null && deepNavigation.Length > 0)
            {
                var deeperNagivation = string.Empty;
                foreach (var deep in deepNavigation) deeperNagivation += $"/{deep}";

                navigationString += deeperNagivation;
            }

            return new Uri(navigationString, UriKind.Absolute);
        }

        #endregion
    }
}
