/*
 * An empty ViewCell subclass that adds no members or behavior.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Controls
{
    public class DraggableViewCell : ViewCell
    {
    }
}
