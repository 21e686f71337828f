/*
 * Copies HTTP responses and other responses into IResponseData results, carrying message and code
 * across.
 */
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Extensions;

public static class ResponseDataExtension
{
    /// <summary>
    /// Unlike the generic overload, the code is copied as is even when the request succeeded.
    /// </summary>
    public static IResponseData ToResponseData(this HttpResponse httpResponse)
    {
        return new ResponseData
        {
            Message = httpResponse.ErrorMessage,
            Code = httpResponse.ResponseCode
        };
    }

    public static IResponseData<T> ToResponseData<T>(this HttpResponse<T> httpResponse)
    {
        // A successful response reports Success whatever ResponseCode holds; failures keep their
        // ResponseCode.
        return new ResponseData<T>
        {
            Data = httpResponse.Data,
            Message = httpResponse.ErrorMessage,
            Code = httpResponse.IsSuccessful ? ResponseCode.Success : httpResponse.ResponseCode
        };
    }

    public static IResponseData ToResponseData(this IResponseData response)
    {
        return new ResponseData
        {
            Code = response.Code,
            Message = response.Message
        };
    }

    /// <summary>
    /// Changes the data type while keeping Code and Message; Data is not set, since T is not
    /// converted to U.
    /// </summary>
    public static IResponseData<U> ToResponseData<T, U>(this IResponseData<T> response)
    {
        return new ResponseData<U>
        {
            Code = response.Code,
            Message = response.Message
        };
    }
}
