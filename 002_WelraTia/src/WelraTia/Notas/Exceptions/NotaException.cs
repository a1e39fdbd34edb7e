/*
 * Wraps a failed nota call with its status and JSON response under the Resource.NotaFailed
 * message.
 */
using System.Net;
using System.Text.Json;

namespace WelraTia.Notas.Exceptions
{
    public class NotaException : GalronixNotaException
    {
        public NotaException(HttpStatusCode? statusCode, JsonDocument retorno) : base(statusCode, retorno, Resource.NotaFailed)
        {

        }
    }
}
