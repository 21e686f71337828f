namespace LantaTix.Base.Helpers.Costants
{
    /// <summary>
    /// Timeframe values returned for iterations. They are lower case and must match the cases in
    /// ToSprintStatusEnum.
    /// </summary>
    public class SprintStatusTypeKeys
    {
        public const string Past = "past";
        public const string Current = "current";
        public const string Future = "future";
    }
}
