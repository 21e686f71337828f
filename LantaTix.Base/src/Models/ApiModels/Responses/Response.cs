namespace LantaTix.Base.Models.ApiModels.Responses
{
    /// <inheritdoc />
    public class Response : IResponse
    {
        /// <inheritdoc />
        public bool IsSuccess => Code == ResponseCode.Success || Code == ResponseCode.NoContent;

        /// <inheritdoc />
        public string ErrorMessage { get; set; }

        /// <inheritdoc />
        public ResponseCode Code { get; set; }

        /// <summary>
        /// Creates a new response
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public Response(ResponseCode code, string message = "")
        {
            // Message defaults to an empty string, but an explicit null is stored as is.
            ErrorMessage = message;
            // IsSuccess reads this code: Success and NoContent count as success,
            // and any other code as failure.
            Code = code;
        }
    }
}
