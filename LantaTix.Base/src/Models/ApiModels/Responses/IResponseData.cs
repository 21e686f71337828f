namespace LantaTix.Base.Models.ApiModels.Responses
{
    /// <summary>
    /// Result of a request with its code and message.
    /// </summary>
    public interface IResponseData
    {
        /// <summary>
        /// True when Code is Success.
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// Message from the server, if any.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Result code.
        /// </summary>
        ResponseCode Code { get; set; }
    }

    /// <summary>
    /// Result of a request with a typed payload.
    /// </summary>
    public interface IResponseData<T> : IResponseData
    {
        T Data { get; set; }
    }
}
