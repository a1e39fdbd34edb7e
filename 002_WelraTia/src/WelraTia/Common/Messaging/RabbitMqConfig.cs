/*
 * Holds the name of the exchange used for RabbitMQ publishing.
 */
namespace WelraTia.Common.Messaging;

public static class RabbitMqConfig
{
    public const string ExchangeName = "nota-exchange";
}
