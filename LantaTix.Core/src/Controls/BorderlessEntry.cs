using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Borderless entry
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
