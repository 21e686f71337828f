/*
 * Wraps a SearchBar so pages bind to SearchText and SearchCommand on this view. The constructor
 * forwards both to the inner bar through bindings whose source is this view.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace LantaTix.Core.UserControls
{
    /// <summary>
    /// Search field whose text is SearchText (two-way) and whose search button runs SearchCommand.
    /// </summary>
    public class CustomSearchBar : ContentView
    {
        /// <summary>
        /// TwoWay by default, so typed text reaches a bound view model without an explicit mode.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty =
            BindableProperty.Create(nameof(SearchText), typeof(string), typeof(CustomSearchBar), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(CustomSearchBar));

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public CustomSearchBar()
        {
            var searchBar = new SearchBar();
            // Also TwoWay, because text typed into the inner bar must flow back into SearchText.
            searchBar.SetBinding(SearchBar.TextProperty, new Binding(nameof(SearchText), BindingMode.TwoWay, source: this));
            searchBar.SetBinding(SearchBar.SearchCommandProperty, new Binding(nameof(SearchCommand), source: this));
            Content = searchBar;
        }
    }
}
