namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Timeframe of an iteration.
    /// </summary>
    public enum SprintStatusEnum
    {
        None,
        Past,
        Current,
        Future
    }
}
