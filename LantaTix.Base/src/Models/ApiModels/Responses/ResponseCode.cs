namespace LantaTix.Base.Models.ApiModels.Responses
{
    /// <summary>
    /// Outcome of a request. Success (the default) and Ok are one value, as are
    /// NoInternetConnection and NoInternetConnectionError.
    /// </summary>
    public enum ResponseCode
    {
        Success,
        Ok = Success,
        NoContent,
        BadRequest,
        Unauthorized,
        Forbidden,
        NotFound,
        Failed,
        UnknownError,
        InvalidInputObject,
        NoInternetConnection,
        NoInternetConnectionError = NoInternetConnection
    }
}
