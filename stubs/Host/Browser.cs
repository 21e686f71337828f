// Stand-in for the phone platform: the web view's browser, which loads URLs and reports each navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Browses a WebView's URL when it appears on screen or its Source changes: requests it, follows
    /// redirects itself and raises Navigating (honouring Cancel) and Navigated for each URL.
    /// </summary>
    internal static class Browser
    {
        private static readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        private static readonly ConditionalWeakTable<WebView, string> _shown = new ConditionalWeakTable<WebView, string>();
        private static readonly ConditionalWeakTable<WebView, string> _at = new ConditionalWeakTable<WebView, string>();
        private static readonly Uri _server = Uri.TryCreate(Environment.GetEnvironmentVariable("LANTATIX_SERVER"), UriKind.Absolute, out var server) ? server : null;

        /// <summary>
        /// The browser's own cookie store, shared by every web view; clearing cookies replaces it.
        /// </summary>
        public static CookieContainer Cookies { get; set; } = new CookieContainer();

        /// <summary>
        /// Sends a web request to the LANTATIX_SERVER host instead, path and query kept.
        /// </summary>
        public static Uri Map(Uri uri)
        {
            if (_server == null || (uri.Scheme != "http" && uri.Scheme != "https"))
                return uri;
            return new UriBuilder(uri) { Scheme = _server.Scheme, Host = _server.Host, Port = _server.Port }.Uri;
        }

        /// <summary>
        /// Starts browsing each shown web view whose URL is new; returns whether any started.
        /// </summary>
        public static bool Scan(List<WebView> visible)
        {
            var started = false;
            foreach (var webView in _shown.Select(pair => pair.Key).ToList())
            {
                if (!visible.Contains(webView))
                    _shown.Remove(webView);
            }
            foreach (var webView in visible)
            {
                var url = (webView.Source as UrlWebViewSource)?.Url;
                if (string.IsNullOrEmpty(url) || (_shown.TryGetValue(webView, out var shown) && shown == url))
                    continue;
                _shown.AddOrUpdate(webView, url);
                Browse(webView, url);
                started = true;
            }
            return started;
        }

        /// <summary>
        /// The URL of the last page a web view loaded.
        /// </summary>
        public static string At(WebView webView) => _at.TryGetValue(webView, out var url) ? url : null;

        private static async void Browse(WebView webView, string url)
        {
            var controller = (IWebViewController)webView;
            var source = webView.Source;
            for (var hop = 0; hop < 20 && url != null; hop++)
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                controller.SendNavigating(navigating);
                if (navigating.Cancel)
                    return;

                string next = null;
                var result = WebNavigationResult.Success;
                try
                {
                    var uri = new Uri(url);
                    var request = new HttpRequestMessage(HttpMethod.Get, Map(uri));
                    var cookies = Cookies.GetCookieHeader(uri);
                    if (cookies != "")
                        request.Headers.Add("Cookie", cookies);
                    using (var response = await _http.SendAsync(request))
                    {
                        if (response.Headers.TryGetValues("Set-Cookie", out var setCookies))
                        {
                            foreach (var setCookie in setCookies)
                            {
                                Cookies.SetCookies(uri, setCookie);
                                webView.Cookies?.SetCookies(uri, setCookie);
                            }
                        }
                        if ((int)response.StatusCode / 100 == 3 && response.Headers.Location != null)
                            next = new Uri(uri, response.Headers.Location).ToString();
                    }
                }
                catch (Exception)
                {
                    result = WebNavigationResult.Failure;
                }

                if (next == null)
                {
                    _at.AddOrUpdate(webView, url);
                    controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
                }
                url = next;
            }
        }
    }
}
