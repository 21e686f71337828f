/*
 * Carries the outcome of a request as a success flag, error message, numeric status code and
 * ResponseCode. HttpResponse<T> adds a typed Data payload on top.
 */
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Base.Models.UiModels
{
    public class HttpResponse
    {
        public bool IsSuccessful { get; set; }
        public string ErrorMessage { get; set; }
        public int StatusCode { get; set; }
        public ResponseCode ResponseCode { get; set; }
    }

    public class HttpResponse<T> : HttpResponse
    {
        public T Data { get; set; }
    }
}
