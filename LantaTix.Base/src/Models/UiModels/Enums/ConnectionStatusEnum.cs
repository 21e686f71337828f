namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Whether the server can be reached.
    /// </summary>
    public enum ConnectionStatusEnum
    {
        Disconnected,
        Connected
    }
}
