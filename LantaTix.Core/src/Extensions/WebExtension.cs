/*
 * Helpers for building request URLs and Base64 strings, and for mapping HTTP status codes onto the
 * app's ResponseCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using LantaTix.Base.Models.ApiModels.Responses;

namespace LantaTix.Core.Extensions;

public static class WebExtension
{
    public static Uri SetParameters(this Uri url, Dictionary<string, string> parameters)
    {
        if (parameters == null)
        {
            return url;
        }

        // Appends the query to AbsoluteUri, e.g. a dictionary holding $top = "5" gives
        // ...?%24top=5, with keys and values escaped by ToStringParameters.
        return new Uri(url.AbsoluteUri + "?" + parameters.ToStringParameters());
    }

    public static string ToStringParameters(this Dictionary<string, string> dictionaryParameters)
    {
        var parameters = dictionaryParameters.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value));
        return string.Join("&", parameters);
    }

    public static string ConvertToBase64(this string stringToConvert)
    {
        // Encodes the UTF-8 bytes, e.g. "ab" becomes "YWI=".
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(stringToConvert));
    }

    public static ResponseCode ToDomainCode(this HttpStatusCode statusCode)
    {
        // Only OK and Accepted count as success; any status not listed, such as NotFound or
        // Created, becomes Failed.
        return statusCode switch
        {
            HttpStatusCode.OK => ResponseCode.Success,
            HttpStatusCode.Accepted => ResponseCode.Success,
            HttpStatusCode.BadRequest => ResponseCode.BadRequest,
            HttpStatusCode.Forbidden => ResponseCode.Forbidden,
            HttpStatusCode.InternalServerError => ResponseCode.Failed,
            HttpStatusCode.Unauthorized => ResponseCode.Unauthorized,
            _ => ResponseCode.Failed
        };
    }
}
