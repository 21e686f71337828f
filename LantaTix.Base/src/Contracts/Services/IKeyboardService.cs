using System;
using LantaTix.Base.Helpers;

namespace LantaTix.Base.Contracts.Services
{
    /// <summary>
    /// Tells when the on-screen keyboard is about to show or hide.
    /// </summary>
    public interface IKeyboardService
    {
        event EventHandler<KeyboardEventArgs> KeyboardWillShow;

        event EventHandler<KeyboardEventArgs> KeyboardWillHide;
    }
}
