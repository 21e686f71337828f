using Xamarin.Forms;

namespace LantaTix.Core.Extensions;

public static class ElementExtension
{
    /// <summary>
    /// The nearest parent of type T, or null when there is none.
    /// </summary>
    public static T GetFirstParentOfType<T>(this Element element) where T : Element
    {
        var parent = element?.Parent;
        while (parent != null && !(parent is T))
        {
            parent = parent.Parent;
        }

        return parent as T;
    }
}
