/*
 * Attaches a tap command, its parameter and an animation switch to Xamarin.Forms elements as
 * attached bindable properties. Setting the command puts a TappedRoutingEffect on a View, giving
 * the platform side a way to route taps. Clicked, ClickFadeIn and ClickFadeOut take the tapped
 * element and read its attached values to run the command or fade it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace LantaTix.Core.Effects;

public static class TappedEffect
{
    public static readonly BindableProperty TappedCommandProperty =
        BindableProperty.CreateAttached("TappedCommand", typeof(ICommand), typeof(TappedEffect), null,
            propertyChanged: OnCommandChanged);

    public static readonly BindableProperty TappedCommandParameterProperty =
        BindableProperty.CreateAttached("TappedCommandParameter", typeof(object), typeof(TappedEffect), null);

    /// <summary>
    /// Defaults to true, so the fade runs unless a view opts out.
    /// </summary>
    public static readonly BindableProperty UseTappedAnimationProperty =
        BindableProperty.CreateAttached("UseTappedAnimation", typeof(bool), typeof(TappedEffect), true);

    public static bool GetUseTappedAnimation(BindableObject view)
    {
        return (bool)view.GetValue(UseTappedAnimationProperty);
    }

    public static void SetUseTappedAnimation(BindableObject view, bool value)
    {
        view.SetValue(UseTappedAnimationProperty, value);
    }

    public static ICommand GetTappedCommand(BindableObject view)
    {
        return (ICommand)view.GetValue(TappedCommandProperty);
    }

    public static void SetTappedCommand(BindableObject view, ICommand value)
    {
        view.SetValue(TappedCommandProperty, value);
    }

    public static object GetTappedCommandParameter(BindableObject view)
    {
        return view.GetValue(TappedCommandParameterProperty);
    }

    public static void SetTappedCommandParameter(BindableObject view, object value)
    {
        view.SetValue(TappedCommandParameterProperty, value);
    }

    /// <summary>
    /// Runs on every change of TappedCommand, including a change to null, which leaves an added
    /// effect in place; non-View bindables get no effect.
    /// </summary>
    static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not View view)
            return;

        // This lookup keeps a view from collecting a second routing effect when its command is
        // rebound.
        var tappedEffect = view.Effects.FirstOrDefault(effect => effect is TappedRoutingEffect);
        if (tappedEffect == null)
            view.Effects.Add(new TappedRoutingEffect());
    }

    public static void Clicked(VisualElement sender)
    {
        var command = GetTappedCommand(sender);
        var commandParamater = GetTappedCommandParameter(sender);
        // With no command bound the tap does nothing; the parameter may be null.
        if (command == null) return;
        command.Execute(commandParamater);
    }

    public static async Task ClickFadeIn(VisualElement sender)
    {
        if (sender.IsEnabled && GetUseTappedAnimation(sender))
        {
            // Dims to 0.2 opacity in 1 ms, nearly at once; ClickFadeOut restores full opacity over
            // 150 ms, and both skip disabled views.
            await sender.FadeTo(0.2, 1, Easing.SinIn);
        }
    }

    public static async Task ClickFadeOut(VisualElement sender)
    {
        if (sender.IsEnabled && GetUseTappedAnimation(sender))
        {
            await sender.FadeTo(1, 150, Easing.SinOut);
        }
    }
}
