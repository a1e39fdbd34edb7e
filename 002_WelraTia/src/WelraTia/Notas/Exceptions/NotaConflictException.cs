/*
 * Uses the same Resource.NotaFailed message as NotaException, so callers tell the two apart by
 * type.
 */
using System.Net;
using System.Text.Json;

namespace WelraTia.Notas.Exceptions
{
    public class NotaConflictException : GalronixNotaException
    {
        public NotaConflictException(HttpStatusCode? statusCode, JsonDocument retorno) : base(statusCode, retorno, Resource.NotaFailed)
        {

        }
    }
}
