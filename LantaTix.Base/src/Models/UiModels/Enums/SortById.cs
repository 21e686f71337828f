namespace LantaTix.Base.Models.UiModels.Enums
{
    /// <summary>
    /// Id sort order. Descending (the default) shows higher ids first; Ascending shows lower ids
    /// first.
    /// </summary>
    public enum SortById
    {
        Descending,
        Higher = Descending,
        Ascending,
        Lower = Ascending
    }
}
