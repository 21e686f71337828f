// Stand-in for Prism.Forms: URI navigation over the Xamarin.Forms page tree, with the view model
// callbacks (IInitializeAsync, INavigationAware, IDestructible) and GetNavigationUriPath.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigation seen from one page (the page whose view model holds the service); without a page
    /// it works from the page on screen.
    /// Relative paths go on top of that page: the Detail of a MasterDetailPage, a push onto a
    /// NavigationPage (the one the page is in), else a modal push; a page that is not a popup first
    /// closes the open popups. "app:///..." and "/..." replace
    /// Application.MainPage. Each further segment goes into the page before it.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        /// <summary>
        /// Each page's navigation path ("/A/B"), fixed when navigation creates the page.
        /// </summary>
        private static readonly ConditionalWeakTable<Page, string> _paths = new ConditionalWeakTable<Page, string>();

        private readonly UnityContainerExtension _container;

        /// <summary>
        /// Above zero while this service pops pages itself, so the pop events answer only the
        /// platform's back button.
        /// </summary>
        private static int _popping;

        private static Application _hookedApplication;

        public PageNavigationService(UnityContainerExtension container)
        {
            _container = container;
        }

        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
        {
            return Navigate(name, parameters, useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true)
        {
            return Navigate(uri.OriginalString, parameters, useModalNavigation, animated);
        }

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
        {
            try
            {
                _popping++;
                parameters = parameters ?? new NavigationParameters();
                var navigation = Application.Current.MainPage.Navigation;
                var navigationPage = NavigationPageOf(Leaf(Page ?? Top()));
                Page removed;
                if (navigation.ModalStack.Count > 0)
                    removed = await navigation.PopModalAsync();
                else if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                    removed = await navigationPage.PopAsync();
                else
                    throw new InvalidOperationException("There is no page to go back to.");

                Invoke<INavigationAware>(Chain(removed), a => a.OnNavigatedFrom(parameters));
                Invoke<IDestructible>(Subtree(removed), d => d.Destroy());
                Invoke<INavigationAware>(new[] { Leaf(Top()) }, a => a.OnNavigatedTo(parameters));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Fail("Going back", ex);
            }
            finally
            {
                _popping--;
            }
        }

        /// <summary>
        /// The registered names from the root to this service's page (or the page on screen),
        /// as "/A/B/C".
        /// </summary>
        public string GetNavigationUriPath()
        {
            return PathOf(Page ?? Leaf(Top()));
        }

        #region Navigation

        private async Task<INavigationResult> Navigate(string uri, INavigationParameters parameters,
            bool? useModalNavigation, bool animated)
        {
            try
            {
                _popping++;
                var scheme = Regex.Match(uri, "^[A-Za-z][A-Za-z0-9+.-]*:");
                var absolute = scheme.Success || uri.StartsWith("/");
                var segments = uri.Substring(scheme.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length == 0)
                    throw new ArgumentException($"No page is named in '{uri}'.");

                var app = Application.Current;
                var from = Leaf(Top());
                var anchor = Page ?? from;
                var created = new List<(Page Page, INavigationParameters Parameters)>();
                // heads[0] is shown by the rule for the first segment, the others modally on top.
                var heads = new List<Page>();
                var removed = new List<Page>();
                Func<Task> showFirst = null;

                foreach (var segment in segments)
                {
                    var queryStart = segment.IndexOf('?');
                    var name = queryStart < 0 ? segment : segment.Substring(0, queryStart);
                    var segmentParameters = new NavigationParameters(queryStart < 0 ? null : segment.Substring(queryStart));
                    foreach (var pair in parameters ?? new NavigationParameters())
                        if (!segmentParameters.ContainsKey(pair.Key))
                            segmentParameters.Add(pair.Key, pair.Value);

                    var page = CreatePage(name);
                    var previous = created.LastOrDefault().Page;
                    string parentPath;

                    if (previous != null)
                    {
                        parentPath = PathOf(previous);
                        var previousNavigationPage = previous as NavigationPage ?? NavigationPageOf(previous);
                        if (previous is MasterDetailPage masterDetail)
                            masterDetail.Detail = page;
                        else if (previousNavigationPage != null && !(page is NavigationPage))
                            await previousNavigationPage.PushAsync(page, false);
                        else
                            heads.Add(page);
                    }
                    else if (absolute)
                    {
                        parentPath = string.Empty;
                        heads.Add(page);
                    }
                    else
                    {
                        heads.Add(page);
                        // A page that is not a popup closes the open popups first, as on a phone, and
                        // goes on the page under them.
                        var navigation = app.MainPage.Navigation;
                        for (Page top; !(page is PopupPage) && (top = Leaf(Top())) is PopupPage;)
                            removed.Add(navigation.ModalStack.LastOrDefault() == top
                                ? await navigation.PopModalAsync(false)
                                : await NavigationPageOf(top).PopAsync(false));
                        if (removed.Contains(anchor))
                            anchor = Leaf(Top());
                        var navigationPage = anchor as NavigationPage ?? NavigationPageOf(anchor);
                        if (useModalNavigation != true && anchor is MasterDetailPage masterDetail)
                        {
                            parentPath = PathOf(masterDetail);
                            showFirst = () =>
                            {
                                if (masterDetail.Detail != null)
                                    removed.Add(masterDetail.Detail);
                                masterDetail.Detail = page;
                                masterDetail.IsPresented = false;
                                return Task.CompletedTask;
                            };
                        }
                        else if (useModalNavigation != true && navigationPage != null && !(page is NavigationPage))
                        {
                            parentPath = PathOf(navigationPage.CurrentPage ?? navigationPage);
                            showFirst = () => navigationPage.PushAsync(page, animated);
                        }
                        else
                        {
                            parentPath = PathOf(from);
                            showFirst = () => app.MainPage.Navigation.PushModalAsync(page, animated);
                        }
                    }

                    _paths.Add(page, parentPath + "/" + name);
                    created.Add((page, segmentParameters));
                    foreach (var initialize in Targets<IInitializeAsync>(new[] { page }))
                        await initialize.InitializeAsync(segmentParameters);
                }

                if (absolute)
                {
                    var navigation = app.MainPage?.Navigation;
                    while (navigation != null && navigation.ModalStack.Count > 0)
                        removed.Add(await navigation.PopModalAsync(false));
                    if (app.MainPage != null)
                        removed.Add(app.MainPage);
                    app.MainPage = heads[0];
                }
                else
                {
                    await showFirst();
                }

                foreach (var head in heads.Skip(1))
                    await app.MainPage.Navigation.PushModalAsync(head, animated);

                var navigatedFrom = removed.SelectMany(Chain).ToList();
                if (from != null && created.All(c => c.Page != from))
                    navigatedFrom.Add(from);
                Invoke<INavigationAware>(navigatedFrom.Distinct(),
                    a => a.OnNavigatedFrom(parameters ?? new NavigationParameters()));
                Invoke<IDestructible>(removed.SelectMany(Subtree), d => d.Destroy());

                var shown = Chain(Top());
                foreach (var c in created.Where(c => shown.Contains(c.Page)))
                    Invoke<INavigationAware>(new[] { c.Page }, a => a.OnNavigatedTo(c.Parameters));

                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Fail($"Navigation to '{uri}'", ex);
            }
            finally
            {
                _popping--;
            }
        }

        /// <summary>
        /// Creates the page registered under the name and, unless its XAML decided, binds its view
        /// model.
        /// </summary>
        private Page CreatePage(string name)
        {
            if (!_container.Instance.IsRegistered(typeof(object), name))
                throw new KeyNotFoundException($"No page is registered for navigation under the name '{name}'.");

            var page = (Page)_container.Resolve(typeof(object), name);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.Autowire(page);
            if (page is NavigationPage navigationPage)
                navigationPage.Popped += (sender, e) => OnSystemBack(e.Page);
            if (_hookedApplication != Application.Current)
            {
                _hookedApplication = Application.Current;
                _hookedApplication.ModalPopped += (sender, e) => OnSystemBack(e.Modal);
            }
            return page;
        }

        /// <summary>
        /// A page the platform's back button popped: its view models are told as on GoBackAsync.
        /// </summary>
        private static void OnSystemBack(Page removed)
        {
            if (_popping > 0)
                return;
            var parameters = new NavigationParameters();
            Invoke<INavigationAware>(Chain(removed), a => a.OnNavigatedFrom(parameters));
            Invoke<IDestructible>(Subtree(removed), d => d.Destroy());
            Invoke<INavigationAware>(new[] { Leaf(Top()) }, a => a.OnNavigatedTo(parameters));
        }

        private static INavigationResult Fail(string what, Exception ex)
        {
            Console.Error.WriteLine($"{what} failed: {ex}");
            return new NavigationResult { Success = false, Exception = ex };
        }

        #endregion

        #region Page tree

        private static string PathOf(Page page)
        {
            return page != null && _paths.TryGetValue(page, out var path) ? path : string.Empty;
        }

        /// <summary>
        /// The top modal page, else the main page.
        /// </summary>
        private static Page Top()
        {
            var mainPage = Application.Current.MainPage;
            return mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        }

        /// <summary>
        /// The page and the pages it shows: a MasterDetailPage's Detail, a NavigationPage's current page.
        /// </summary>
        private static List<Page> Chain(Page page)
        {
            var chain = new List<Page>();
            for (; page != null; page = (page as MasterDetailPage)?.Detail ?? (page as NavigationPage)?.CurrentPage)
                chain.Add(page);
            return chain;
        }

        private static Page Leaf(Page page)
        {
            return Chain(page).LastOrDefault();
        }

        /// <summary>
        /// The page with every page it holds (Detail, navigation stack).
        /// </summary>
        private static IEnumerable<Page> Subtree(Page page)
        {
            var children = page is MasterDetailPage masterDetail && masterDetail.Detail != null
                ? new[] { masterDetail.Detail }
                : (page as NavigationPage)?.Navigation.NavigationStack ?? Enumerable.Empty<Page>();
            return new[] { page }.Concat(children.SelectMany(Subtree));
        }

        private static NavigationPage NavigationPageOf(Page page)
        {
            for (var element = page?.Parent; element != null; element = element.Parent)
                if (element is NavigationPage navigationPage)
                    return navigationPage;
            return null;
        }

        /// <summary>
        /// The pages and their view models that implement T, each once.
        /// </summary>
        private static List<T> Targets<T>(IEnumerable<Page> pages) where T : class
        {
            var targets = new List<T>();
            foreach (var page in pages)
                foreach (var target in new object[] { page, page.BindingContext })
                    if (target is T t && !targets.Contains(t))
                        targets.Add(t);
            return targets;
        }

        private static void Invoke<T>(IEnumerable<Page> pages, Action<T> action) where T : class
        {
            foreach (var target in Targets<T>(pages))
                action(target);
        }

        #endregion
    }

    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// The registered names from the root to the service's page, as "/A/B/C".
        /// </summary>
        public static string GetNavigationUriPath(this INavigationService navigationService)
        {
            return (navigationService as PageNavigationService)?.GetNavigationUriPath() ?? string.Empty;
        }
    }
}
