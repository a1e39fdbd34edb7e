/*
 * Publishes an object as a UTF-8 JSON message to a durable topic exchange. It does nothing when
 * the RabbitMq Enabled setting is false, and throws RabbitMqException when the connection is
 * missing or closed.
 */
using System.Text;
using System.Text.Json;
using APIUtils.Settings;
using RabbitMQ.Client;
using WelraTia.Common.Exceptions;
using WelraTia.Common.Messaging.Interface;

namespace WelraTia.Common.Messaging
{
    public class ProducerRabbitMqService : IProducerRabbitMqService
    {
        private readonly IConnection _connection;
        public ProducerRabbitMqService(IConnection connection)
        {
            _connection = connection;
        }
        public async Task Publicar(object data, string routingKey, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers)
        {
            var enabled = AppSettings.GetBool("RabbitMq", "Enabled");
            if (!enabled)
            {
                return;
            }
            if (_connection == null || !_connection.IsOpen)
            {
                throw new RabbitMqException("RabbitMQ não disponível. Serviço de consumo pausado.");
            }
            var instance = AppSettings.GetString("Api");
            string exchangeName = RabbitMqConfig.ExchangeName + "_" + instance;
            // The exchange name and the routing key both get the Api setting as a suffix: routing
            // key nota with Api x is sent as nota_x to the exchange ExchangeName_x.
            routingKey = routingKey  + "_" + instance;

            // A new channel is opened for each call and disposed when the method returns; the
            // exchange is declared every time, which the broker accepts as long as the arguments
            // match.
            using var channel = await _connection.CreateChannelAsync();

            await channel.ExchangeDeclareAsync(exchangeName, ExchangeType.Topic, durable: true);
            var jsonString = JsonSerializer.Serialize(data);
            var body = Encoding.UTF8.GetBytes(jsonString);

            var properties = new BasicProperties
            {
                Headers = new Dictionary<string, object?>()
            };
            // Headers with several values go out as string arrays; a header with one value goes
            // out as a single string.
            foreach (var header in headers)
            {
                if (header.Value.Count > 1)
                {
                    properties.Headers.Add(header.Key, header.Value.ToArray());
                }
                else
                {
                    properties.Headers.Add(header.Key, header.Value.ToString());
                }
            }

            await channel.BasicPublishAsync(
                exchange: exchangeName,
                routingKey: routingKey,
                mandatory: false,
                basicProperties: properties,
                body: body);
        }
    }
}
