// Stand-in for Acr.UserDialogs: dialogs are kept as messages for a text host or a test to read.
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    /// <summary>
    /// One alert or toast that was shown.
    /// </summary>
    public class DialogMessage
    {
        public DialogMessage(string kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        /// <summary>
        /// "Alert" or "Toast".
        /// </summary>
        public string Kind { get; }

        public string Text { get; }

        public override string ToString() => $"{Kind}: {Text}";
    }

    /// <summary>
    /// Records every alert and toast in order; an alert counts as dismissed at once.
    /// </summary>
    public class UserDialogs : IUserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// Every message shown so far, oldest first.
        /// </summary>
        public List<DialogMessage> Messages { get; } = new List<DialogMessage>();

        public void Alert(string message) => Messages.Add(new DialogMessage("Alert", message));

        public void Toast(string message) => Messages.Add(new DialogMessage("Toast", message));

        /// <summary>
        /// No loading box is ever shown (nothing calls for one), so there is nothing to hide.
        /// </summary>
        public void HideLoading()
        {
        }
    }
}
