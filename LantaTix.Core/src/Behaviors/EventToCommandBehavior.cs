namespace LantaTix.Core.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName; the work is
    /// Prism's behavior, under the name the controls' XAML uses.
    /// </summary>
    public class EventToCommandBehavior : Prism.Behaviors.EventToCommandBehavior
    {
    }
}
