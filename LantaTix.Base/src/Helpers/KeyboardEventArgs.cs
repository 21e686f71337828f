/*
 * Holds one keyboard height value and does not derive from EventArgs.
 */
namespace LantaTix.Base.Helpers
{
    #region using

    #endregion

    public class KeyboardEventArgs
    {
        #region Properties

        public double KeyboardHeight { get; set; }

        #endregion
    }
}
