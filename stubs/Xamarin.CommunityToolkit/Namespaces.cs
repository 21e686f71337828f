// Stand-in for Xamarin.CommunityToolkit: the project names these namespaces in using lines but uses
// nothing from them; a namespace exists only while it holds a type, so each holds an empty one.
namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceHolder
    {
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    internal static class NamespaceHolder
    {
    }
}
