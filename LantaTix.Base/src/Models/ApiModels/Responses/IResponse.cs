namespace LantaTix.Base.Models.ApiModels.Responses
{
    /// <summary>
    /// Result of an operation without data.
    /// </summary>
    public interface IResponse
    {
        /// <summary>
        /// True when the operation succeeded.
        /// </summary>
        bool IsSuccess { get; }

        /// <summary>
        /// Error text, if any.
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Result code.
        /// </summary>
        ResponseCode Code { get; set; }
    }
}
