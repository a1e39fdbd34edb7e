/*
 * Exception that carries an optional HTTP status code and a GalronixResponse payload beside its
 * message; only the constructor sets them.
 */
using System.Net;
using WelraTia.Common.Rest;

namespace WelraTia.Common.Exceptions;
public class GalronixException : Exception
{
    public GalronixException(HttpStatusCode? statusCode, GalronixResponse retorno, string message)
        : base(message)
    {
        Retorno = retorno;
        StatusCode = statusCode;
    }
    public GalronixResponse Retorno { get; private set; }
    public HttpStatusCode? StatusCode { get; private set; }
}
