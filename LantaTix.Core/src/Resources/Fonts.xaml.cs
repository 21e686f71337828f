/*
 * Code-behind for a XAML resource dictionary that is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // Loads the entries declared in the paired XAML markup into this dictionary.
            InitializeComponent();
        }
    }
}
