using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Borderless picker
    /// </summary>
    public class BorderlessPicker : Picker
    {
    }
}
