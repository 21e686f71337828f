namespace LantaTix.Base.Models.ApiModels.Enums
{
    /// <summary>
    /// Values of the comments "$expand" parameter.
    /// </summary>
    public enum CommentExpandParameterEnum
    {
        None,
        All,
        Mentions,
        Reactions,
        RenderedText,
        RenderedTextOnly
    }
}
