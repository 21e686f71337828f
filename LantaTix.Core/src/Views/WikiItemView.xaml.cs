/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using System.Diagnostics.CodeAnalysis;
using LantaTix.Core.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WikiItemView : ContentPage
    {

      
        /// <summary>
        /// InitializeComponent, generated from the XAML, builds the page's visual tree.
        /// </summary>
        public WikiItemView() => InitializeComponent();
    }
}
