namespace LantaTix.Base.Models.ApiModels.Responses
{
    /// <inheritdoc />
    public class ResponseData : IResponseData
    {
        /// <inheritdoc />
        public bool Success => Code == ResponseCode.Ok;

        /// <inheritdoc />
        public string Message { get; set; }

        /// <inheritdoc />
        public ResponseCode Code { get; set; }

        /// <summary>
        /// Creates a new empty response
        /// </summary>
        public ResponseData()
        { }

        /// <summary>
        /// Creates a new response without data
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public ResponseData(ResponseCode code, string message = "")
        {
            // The parameterless constructor leaves Message null. Ok() uses that constructor, so
            // its Success depends on whether Ok is the enum's default value.
            Message = message;
            // Success holds only for ResponseCode.Ok. Unlike Response, NoContent counts as failure
            // here.
            Code = code;
        }

        /// <inheritdoc />
        public ResponseData(IResponseData response) : this(response.Code, response.Message)
        { }

        /// <inheritdoc />
        public static IResponseData Ok() => new ResponseData();
    }
}
