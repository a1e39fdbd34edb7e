/*
 * Thrown by the producer when it finds no open RabbitMQ connection for publishing.
 */
namespace WelraTia.Common.Exceptions;
public class RabbitMqException : Exception
{
    public RabbitMqException(string msg) : base(msg)
    {
    }
}
