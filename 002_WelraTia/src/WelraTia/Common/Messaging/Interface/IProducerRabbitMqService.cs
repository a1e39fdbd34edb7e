/*
 * Contract for publishing an object to RabbitMQ under a routing key, along with a header
 * dictionary.
 */
using Microsoft.Extensions.Primitives;

namespace WelraTia.Common.Messaging.Interface;

public interface IProducerRabbitMqService
{
    Task Publicar(
        object data, 
        string routingKey, 
        Dictionary<string, StringValues> headers
    );
}
