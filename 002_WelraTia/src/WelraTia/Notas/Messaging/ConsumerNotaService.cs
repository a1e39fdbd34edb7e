/*
 * Background RabbitMQ consumer for two streams of nota work, sends and queries. Each stream has
 * its own channel and durable queue, bound to a shared topic exchange. StartAsyncCustom declares
 * the exchange, queues and bindings and stores their names; ExecuteAsyncCustom then hands each
 * queue with its handler to the inherited retry consumers. Each handler deserializes the message
 * body, opens a DI scope, waits on DatabaseIsReady, calls the matching service and records a log
 * entry before and after that call. Stop and dispose close and release both channels.
 */
using Microsoft.Extensions.DependencyInjection;
using RabbitMQ.Client;
using System.Text.Json;
using WelraTia.Common.Logging;
using WelraTia.Common.Messaging;
using WelraTia.Notas.Model;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Messaging;

public class ConsumerNotaService(
    IServiceScopeFactory scopeFactory,
    IConnection connection,
    ILogger<ConsumerRabbitMqService> logger
) : ConsumerRabbitMqService(scopeFactory: scopeFactory, connection: connection, logger: logger)
{
    /// <summary>
    /// These fields are set by StartAsyncCustom and read by ExecuteAsyncCustom, so the start hook
    /// must run first. The guard in ExecuteAsyncCustom checks this for the channels.
    /// </summary>
    private IChannel? _channelEnvio;
    private IChannel? _channelConsulta;
    private string _queueEnvio = string.Empty;
    private string _queueConsulta = string.Empty;
    private string _routingkeyEnvio = string.Empty;
    private string _routingkeyConsulta = string.Empty;

    public override async Task StartAsyncCustom(CancellationToken cancellationToken)
    {
        // Every exchange, queue and routing-key name gets the Api setting as a suffix. With Api
        // set to "fin", the send queue is NotaRabbitMqConfig.QueueEnviar + "_fin", so instances
        // with different Api values never share queues.
        string api = APIUtils.Settings.AppSettings.GetString("Api");

        // Envio
        string exchangeName = RabbitMqConfig.ExchangeName + "_" + api;
        _queueEnvio = NotaRabbitMqConfig.QueueEnviar + "_" + api;
        _queueConsulta = NotaRabbitMqConfig.QueueConsultar + "_" + api;
        _routingkeyEnvio = NotaRabbitMqConfig.RoutingKeyEnviar + "_" + api;
        _routingkeyConsulta = NotaRabbitMqConfig.RoutingKeyConsultar + "_" + api;

        // Each queue gets its own channel, so the two consumers do not share one channel.
        _channelEnvio = await connection.CreateChannelAsync(cancellationToken: cancellationToken);
        await _channelEnvio.ExchangeDeclareAsync(
            exchange: exchangeName,
            type: ExchangeType.Topic,
            durable: true,
            autoDelete: false,
            cancellationToken: cancellationToken
        );
        await _channelEnvio.QueueDeclareAsync(
            queue: _queueEnvio,
            durable: true,
            exclusive: false,
            autoDelete: false,
            cancellationToken: cancellationToken
        );

        await _channelEnvio.QueueBindAsync(_queueEnvio, exchangeName, _routingkeyEnvio,
            cancellationToken: cancellationToken);

        // Consulta
        _channelConsulta = await connection.CreateChannelAsync(cancellationToken: cancellationToken);
        // Declaring the same exchange again on the second channel succeeds only because its
        // arguments match the first declaration. Changing one copy alone would make RabbitMQ
        // reject the later declare.
        await _channelConsulta.ExchangeDeclareAsync(
            exchange: exchangeName,
            type: ExchangeType.Topic,
            durable: true,
            autoDelete: false,
            cancellationToken: cancellationToken
        );
        await _channelConsulta.QueueDeclareAsync(
            queue: _queueConsulta,
            durable: true,
            exclusive: false,
            autoDelete: false,
            cancellationToken: cancellationToken
        );

        await _channelConsulta.QueueBindAsync(_queueConsulta, exchangeName, _routingkeyConsulta,
            cancellationToken: cancellationToken);

    }

    public   override async Task ExecuteAsyncCustom(CancellationToken stoppingToken)
    {
        if (_channelEnvio is null || _channelConsulta is null)
            throw new InvalidOperationException("Canal RabbitMQ não inicializado.");

        // The send consumer is awaited here. The query consumer is started on the thread pool and
        // not awaited, so this method does not wait for it.
        await ConsumirFilaTentativas(_channelEnvio, _queueEnvio, _routingkeyEnvio, ProcessarEnvioAsync, stoppingToken);

        _ = Task.Run(async () =>
        {
            await ConsumirFilaTentativasTimer(_channelConsulta, _queueConsulta, _routingkeyConsulta, ProcessarConsultaAsync, stoppingToken);
        }, stoppingToken);
    }

    /// <summary>
    /// The body must be a JSON array of NotaRequestEnvio. A null or empty array is dropped without
    /// a log entry, and malformed JSON throws from Deserialize before any scope is created.
    /// </summary>
    private async Task ProcessarEnvioAsync(
        Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers,
        string json)
    {
        var notas = JsonSerializer.Deserialize<NotaRequestEnvio[]>(json);

        if (notas is null || notas.Length == 0)
            return;

        // A fresh scope per message gives the scoped services and the logging below their own
        // lifetime, which ends when the method returns.
        using var scope = scopeFactory.CreateScope();

        await DatabaseIsReady(scope, headers);

        // The entry opened here is completed by SetLogAfterRequest with the status code and the
        // response or error text.
        var privinex = SetLogBeforeRequest(LogEntryTypes.Notas, "POST", headers, json);

        var jsonRetorno = "";

        try
        {
            var notaService = scope.ServiceProvider.GetRequiredService<IEnviarService>();

            List<ResultadoNotasNacionalEnvio> response =
                                await notaService.EmitirNotasEmBackground(headers, notas);

            jsonRetorno = JsonSerializer.Serialize(response);

            privinex.PrivinexStatusCode = 200;
        }
        catch (Exception ex)
        {
            // Failures are not rethrown. The exception message becomes the logged result with
            // status 500, and the handler returns normally.
            privinex.PrivinexStatusCode = 500;
            jsonRetorno = ex.Message;
        }

        await SetLogAfterRequest(scope, privinex, jsonRetorno);
    }


    private async Task ProcessarConsultaAsync(
        Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers,
        string json)
    {
        // Only a null result is dropped. Unlike the send handler, an empty array still opens a
        // scope and reaches ConsultarNotasEmBackground.
        var ids = JsonSerializer.Deserialize<string[]>(json);

        if (ids is null)
            return;

        using var scope = scopeFactory.CreateScope();
        
        await DatabaseIsReady(scope, headers);

        // Logged as a GET, where the send handler logs a POST, with the raw id array as the body.
        var privinex = SetLogBeforeRequest(LogEntryTypes.Notas, "GET", headers, json);

        var jsonRetorno = "";

        try
        {

            var notaService = scope.ServiceProvider.GetRequiredService<IConsultarService>();

            List<ResultadoNotasNacionalConsulta> response =
                await notaService.ConsultarNotasEmBackground(headers, ids);

            jsonRetorno = JsonSerializer.Serialize(response);

            privinex.PrivinexStatusCode = 200;
        }
        catch
        (Exception ex)
        {
            privinex.PrivinexStatusCode = 500;
            jsonRetorno = ex.Message;
        }

        await SetLogAfterRequest(scope, privinex, jsonRetorno);
    }

    /// <summary>
    /// A channel left null because start did not reach it is skipped.
    /// </summary>
    public override async Task StopAsyncCustom(CancellationToken cancellationToken)
    {
        if (_channelEnvio is not null)
            await _channelEnvio.CloseAsync(cancellationToken);

        if (_channelConsulta is not null)
            await _channelConsulta.CloseAsync(cancellationToken);
    }

    /// <summary>
    /// The null-conditional calls cover channels that were never created, whether or not Stop ran
    /// first.
    /// </summary>
    public override void DisposeCustom()
    {
        _channelEnvio?.Dispose();
        _channelConsulta?.Dispose();
    }
    
}
