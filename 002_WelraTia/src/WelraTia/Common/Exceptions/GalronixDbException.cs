/*
 * Marks database failures so that RabbitMQ consumers retry the message instead of discarding it.
 */
namespace WelraTia.Common.Exceptions;
public class GalronixDbException : Exception
{
    public GalronixDbException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
