/*
 * Wraps HTTP client failures: the first constructor keeps the URL, the inner exception and its
 * possibly null status code, while the message-only one always reports 400.
 */
using System.Net;

namespace WelraTia.Common.Exceptions;

public class RestClientException : Exception
{
    public HttpStatusCode? StatusCode { get; private set; }
    public RestClientException(string url, HttpRequestException ex)
        : base(string.Format(Resource.RestClientError, url, ex.Message), ex!)
    {
        StatusCode = ex.StatusCode;
    }
    public RestClientException(string msg)
        : base(msg)
    {
        StatusCode = HttpStatusCode.BadRequest;
    }
}
