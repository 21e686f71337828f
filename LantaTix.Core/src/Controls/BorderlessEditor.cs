using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Borderless editor
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
