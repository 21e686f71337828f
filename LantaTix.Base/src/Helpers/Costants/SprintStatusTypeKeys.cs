namespace LantaTix.Base.Helpers.Costants
{
    /// <summary>
    /// Timeframe values returned for iterations, in lower case; ToSprintStatusEnum maps them.
    /// </summary>
    public class SprintStatusTypeKeys
    {
        public const string Past = "past";
        public const string Current = "current";
        public const string Future = "future";
    }
}
