/*
 * Shows one wiki page. OnNavigatedTo reads the selected item and the wiki identifier from the
 * navigation parameters, then loads the page for the current organization and project. It converts
 * the page's Markdown to HTML and hands it to a web view through PageSource. A missing or empty
 * page sets EmptyListMessage instead, missing parameters show a toast, and any exception shows an
 * alert and goes to HandleError. The parameter keys are type names, matching what WikiViewModel
 * adds before navigating here.
 */
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;
using System;
using Markdig;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LantaTix.Core.ViewModels
{
    public class WikiItemViewModel : BaseViewModel
    {
        #region private members
        private WikiItemUiModel _wikiItemUiModel;
        private readonly IWikiDataManager _wikiDataManager;
        private WebViewSource _pageSource;
        private string _emptyListMessage;
        private string _content;
        #endregion

        #region public members
        public WebViewSource PageSource
        {
            get => _pageSource;
            set => SetProperty(ref _pageSource, value);
        }

        public string EmptyListMessage
        {
            get =>_emptyListMessage;
            set => SetProperty(ref _emptyListMessage, value);
        }
        
        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public WikiItemUiModel WikiItemUiModel
        {
            get => _wikiItemUiModel;
            set => SetProperty(ref _wikiItemUiModel, value);
        }
        #endregion
        
        public WikiItemViewModel(INavigationService navigationService, IWikiDataManager wikiDataManager) : base(navigationService)
        {
            _wikiDataManager = wikiDataManager;
            // Starts in the loading state from construction, before OnNavigatedTo has begun
            // fetching.
            IsLoading = true;
        }
        
        /// <summary>
        /// As async void, nobody awaits this method, so its failures have to be handled inside; the
        /// try covers everything after the base call.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsLoading = true;
            try
            {
                if (parameters.TryGetValue(nameof(WikiItemUiModel), out WikiItemUiModel item))
                {
                    // nameof(String) gives the key "String", under which the wiki identifier
                    // travels; both parameters are required before anything is fetched.
                    if (parameters.TryGetValue(nameof(String), out string wikiIdentifier))
                    {
                        WikiItemUiModel = item;
                        // If Settings.CurrentOrganization or CurrentProject is null, the
                        // dereference throws inside the try and ends in the alert below.
                        var page = await _wikiDataManager.GetWikiPage(Settings.CurrentOrganization.OrganizationName,
                            Settings.CurrentProject.Id, wikiIdentifier, item.Path);
                        if (page != null)
                        {
                            if (!string.IsNullOrEmpty(page.Content))
                            {
                                // Content keeps the raw Markdown; only the generated HTML goes to
                                // PageSource.
                                Content = page.Content;
                                // Raw HTML in the page is shown as text, so a page cannot run script in the view.
                                var pipeLine = new MarkdownPipelineBuilder().UseAdvancedExtensions().DisableHtml().Build();
                                // Wraps the converted body in a full document whose style block
                                // sets Arial and gives table cells grey one-pixel borders with
                                // padding and collapsed borders, for the tables the advanced
                                // extensions render.
                                string html = "\r\n        <!DOCTYPE html>\r\n        <html>\r\n        <head>\r\n" +
                                              "        <style>\r\n" +
                                              "        head{\r\n" +
                                              "            font-family: Arial;\r\n" +
                                              "        }\r\n" +
                                              "        body{\r\n" +
                                              "            font-family: Arial;\r\n" +
                                              "        }\r\n" +
                                              "        td {\r\n           border: 1px solid grey;\r\n           padding: 5px 5px;\r\n        }\r\n        th {\r\n           border: 1px solid grey;\r\n           padding: 10px 15px;\r\n        }\r\n        table {\r\n           border-collapse: collapse;\r\n        }\r\n" +
                                              "        </style>\r\n" +
                                              "        </head>\r\n" +
                                              "        <body>\r\n" +
                                              $"        {Markdig.Markdown.ToHtml(Content, pipeLine)}\r\n</body>\r\n" +
                                              $"</html>\r\n";
                                // HtmlWebViewSource renders the string itself, with no URL to
                                // load.
                                PageSource = new HtmlWebViewSource {Html = html};
                            }
                            else
                            {
                                // A page that exists but has null or empty content gets the same
                                // message as a missing page.
                                EmptyListMessage = Resources.BaseStringResources.EmptyWikiPageMessage;
                            }
                        }
                        else
                        {
                            EmptyListMessage = Resources.BaseStringResources.EmptyWikiPageMessage;
                        }
                    }
                    else
                    {
                        UserDialogs.Toast(Resources.BaseStringResources.RequestError);
                    }
                }
                else
                {
                    UserDialogs.Toast(Resources.BaseStringResources.RequestError);
                }
            }
            catch (Exception e)
            {
                // Both resource strings are joined with a newline into a single alert before the
                // exception reaches HandleError.
                UserDialogs.Alert(Resources.BaseStringResources.RequestError + "\n" + Resources.BaseStringResources.WikiCrash);
                HandleError(e, e.Message);
                IsLoading = false;
            }

            // Reached after the normal path and after the catch, so loading ends either way.
            IsLoading = false;
        }
    }
}
