/*
 * Routing effect resolved on each platform under the id LantaTix.TappedRoutingEffect.
 */
using Xamarin.Forms;

namespace LantaTix.Core.Effects;

public class TappedRoutingEffect : RoutingEffect
{
    public TappedRoutingEffect()
        : base("LantaTix.TappedRoutingEffect")
    {
    }
}
