/*
 * Parameterless constructor for this partial content view; its body does nothing.
 */
using Xamarin.Forms;

namespace LantaTix.Core.UserControls.Common
{
    public partial class CustomViewWithTitle : ContentView
    {
        public CustomViewWithTitle()
        {
        }
    }
}
