using LantaTix.Base.Models.UiModels.EventModels;
using Prism.Events;

namespace LantaTix.Base.Events
{
    /// <summary>
    /// App-wide message such as "OpenMenu" or "ReloadData".
    /// </summary>
    public class MessageSentEvent : PubSubEvent<MessageModel>
    {
    }
}
