/*
 * Base exception for nota failures. It carries the HTTP status and the JSON response. A subclass
 * may pass null for either, as NotFoundException does for Retorno.
 */
using System.Net;
using System.Text.Json;
using WelraTia.Notas;

namespace WelraTia.Notas.Exceptions
{
    public class GalronixNotaException : Exception
    {
        public GalronixNotaException(HttpStatusCode? statusCode, JsonDocument retorno, string message) : base(message)
        {
            Retorno = retorno;
            StatusCode = statusCode;
        }

        public JsonDocument Retorno { get; private set; }
        public HttpStatusCode? StatusCode { get; private set; }
    }
}
