namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Process template of a project; CMMI and Cmmi are one value.
    /// </summary>
    public enum ProjectProcessType
    {
        Unknown,
        Agile,
        Basic,
        CMMI,
        Cmmi = CMMI,
        Scrum
    }
}
