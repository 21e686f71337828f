namespace LantaTix.Base.Models.UiModels.EventModels
{
    /// <summary>
    /// Payload of MessageSentEvent; subscribers match on the text, and Source is what sent it.
    /// </summary>
    public class MessageModel
    {
        public object Source { get; set; }

        public string Message { get; set; }
    }
}
