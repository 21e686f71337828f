// Stand-in for Rg.Plugins.Popup: popups need no navigation of their own, since they are pushed as
// ordinary pages. This type only gives the namespace, named by a using line, something to hold.
namespace Rg.Plugins.Popup.Services
{
    internal static class PopupNavigation
    {
    }
}
