/*
 * Formats a resource message with the element name, and fixes the status at 500 with a null
 * payload.
 */
using System.Net;

namespace WelraTia.Common.Exceptions;
public class JsonResponseException : GalronixException
{
    public JsonResponseException(string elementName)
        : base(HttpStatusCode.InternalServerError, null, String.Format(Resource.ElementNotFoundInJsonReceived, elementName))
    {
    }
}
