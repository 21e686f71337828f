using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    /// <summary>
    /// Borderless date picker
    /// </summary>
    public class BorderlessDatePicker : DatePicker
    {
    }
}
