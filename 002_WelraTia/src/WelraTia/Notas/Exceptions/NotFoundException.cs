/*
 * Fixes the status at NotFound and carries no JSON response.
 */
using System.Net;
using System.Text.Json;

namespace WelraTia.Notas.Exceptions
{
    public class NotFoundException : GalronixNotaException
    {
        public NotFoundException(string msg) : base(HttpStatusCode.NotFound, null, msg)
        {

        }

    }
}
