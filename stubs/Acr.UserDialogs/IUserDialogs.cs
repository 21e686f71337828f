// Stand-in for Acr.UserDialogs: the dialogs the view models show.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        /// <summary>
        /// Shows a message the user must dismiss.
        /// </summary>
        void Alert(string message);

        /// <summary>
        /// Shows a short message that goes away by itself.
        /// </summary>
        void Toast(string message);

        void HideLoading();
    }
}
