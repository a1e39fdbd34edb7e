/*
 * Base hosted service for RabbitMQ consumers. Subclasses override the virtual Custom hooks, which
 * run before the matching BackgroundService step, and call one of two consumption loops.
 * ConsumirFilaTentativasTimer polls the queue every 30 seconds and drains it with BasicGet;
 * ConsumirFilaTentativas registers a push consumer. Both decode the body and headers through
 * ConsumirFila and pass them to the handler. A GalronixDbException from the handler is retried
 * before the message is requeued, while any other exception nacks the message without requeue.
 * SetLogBeforeRequest and SetLogAfterRequest build and persist a Privinex record, and
 * DatabaseIsReady turns an unreachable database into that same retryable exception.
 */
using System.Text;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using WelraTia.Common.DatabaseContext.SqlServerOracle;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.Messaging
{
    public class ConsumerRabbitMqService : BackgroundService
    {
        /// <summary>
        /// This class uses the connection only to close it in Dispose; subclasses pass channels in
        /// to the consumption methods.
        /// </summary>
        IConnection _connection;
        ILogger<ConsumerRabbitMqService> _logger;
        public ConsumerRabbitMqService(IServiceScopeFactory scopeFactory, IConnection connection, ILogger<ConsumerRabbitMqService> logger)
        {
            _connection = connection;
            _logger = logger;
        }

        /// <summary>
        /// The custom hook finishes before base.StartAsync launches ExecuteAsync, so any setup done
        /// there is in place when ExecuteAsyncCustom starts.
        /// </summary>
        public override async Task StartAsync(CancellationToken cancellationToken)
        {
            await StartAsyncCustom(cancellationToken);
            await base.StartAsync(cancellationToken);
        }
        public virtual async Task StartAsyncCustom(CancellationToken cancellationToken)
        {
            await Task.CompletedTask;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await ExecuteAsyncCustom(stoppingToken);
        }
        public virtual async Task ExecuteAsyncCustom(CancellationToken stoppingToken)
        {
            await Task.CompletedTask;
        }
        /// <summary>
        /// Polling mode. Each pass fetches every message currently waiting with BasicGetAsync,
        /// without acking, and stops when it gets null, which means the queue is empty. It then
        /// handles the messages one by one and waits 30 seconds before the next pass, whether or
        /// not anything arrived. A message requeued during a pass is fetched again only on a later
        /// pass.
        /// </summary>
        protected async Task ConsumirFilaTentativasTimer(IChannel channel, string queueName, string routingKey, Func<Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, string, Task> handler, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var results = new List<BasicGetResult>();

                //Pega todas pendentes na fila
                while (true)
                {
                    var result = await channel.BasicGetAsync(queueName, autoAck: false, cancellationToken: token);
                    if (result == null)
                    {
                        break;
                    }
                    results.Add(result);
                }
                //Verifica se existe alguma pendente, caso positivo, troca o timer
                if (results.Count == 0)
                {
                    await Task.Delay(TimeSpan.FromSeconds(30), token);
                }
                else
                {
                    foreach (var result in results)
                    {
                        // Retry trace: the first attempt runs with retries at 1. A
                        // GalronixDbException raises it to 2 and waits 2000 ms. A second one
                        // raises it to 3, so the message is nacked with requeue and the loop ends.
                        // Each delivery therefore gets at most two attempts per pass.
                        int retries = 1;
                        const int maxRetries = 3;

                        while (retries < maxRetries)
                        {
                            Console.WriteLine($"Tentativa n. {retries}");
                            try
                            {
                                // The ack comes only after the handler completes, so a crash
                                // inside the handler leaves the message unacked and the broker can
                                // deliver it again.
                                await ConsumirFilaComTimer(result, handler);
                                //Consegue consumir, faz o ack e sai do while
                                await channel.BasicAckAsync(result.DeliveryTag, multiple: false, cancellationToken: token);
                                break;
                            }
                            catch (GalronixDbException ex)
                            {
                                _logger.LogError("Banco offline");
                                Console.WriteLine("Banco offline");
                                retries++;
                                if (retries < maxRetries)
                                {
                                    await Task.Delay(1000 * retries, token);
                                }
                                else
                                {
                                    _logger.LogError("Erro ao processar " + routingKey + ": " + ex.Message);
                                    Console.WriteLine("Erro ao processar " + routingKey + ": " + ex.Message);
                                    // The database is still unavailable after the last attempt, so
                                    // the message is requeued for a later pass to try again.
                                    await channel.BasicNackAsync(result.DeliveryTag, multiple: false, requeue: true, cancellationToken: token);
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.LogError("Erro ao processar " + routingKey + ": " + ex.Message);
                                Console.WriteLine("Erro ao processar " + routingKey + ": " + ex.Message);
                                //Erro que não é de banco nem por tentativas
                                await channel.BasicNackAsync(result.DeliveryTag, multiple: false, requeue: false, cancellationToken: token);
                                break;
                            }
                        }
                    }
                    //Continua o timer
                    await Task.Delay(TimeSpan.FromSeconds(30), token);
                }
            }
        }
        /// <summary>
        /// Push mode: registers an AsyncEventingBasicConsumer whose callback follows the same retry
        /// rules as polling. The method returns once BasicConsumeAsync has registered the consumer,
        /// and messages keep arriving on the channel after that.
        /// </summary>
        protected async Task ConsumirFilaTentativas(IChannel channel, string queueName, string routingKey, Func<Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, string, Task> handler, CancellationToken token)
        {
            var consumer = new AsyncEventingBasicConsumer(channel);
            consumer.ReceivedAsync += async (_, eventArgs) =>
            {
                int retries = 1;
                const int maxRetries = 3;

                while (retries < maxRetries)
                {
                    Console.WriteLine($"Tentativa n. {retries}");
                    try
                    {
                        await ConsumirFilaSemTimer(eventArgs, handler);
                        // Confirma sucesso
                        await channel.BasicAckAsync(eventArgs.DeliveryTag, multiple: false, cancellationToken: token);
                        break; 
                    }
                    catch (GalronixDbException ex)
                    {
                        _logger.LogError("Banco offline: " + ex.Message);
                        retries++;
                        if (retries < maxRetries)
                        {
                            await Task.Delay(1000 * retries);
                        }
                        else
                        {
                            _logger.LogError("Erro ao processar " + routingKey + ": " + ex.Message);
                            Console.WriteLine("Erro ao processar " + routingKey + ": " + ex.Message);
                            // Requeue para mais tarde
                            await channel.BasicNackAsync(eventArgs.DeliveryTag, multiple: false, requeue: true, cancellationToken: token);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("Erro ao processar " + routingKey + ": " + ex.Message);
                        Console.WriteLine("Erro ao processar " + routingKey + ": " + ex.Message);

                        // Erro não resolvível. Descarta.
                        await channel.BasicNackAsync(eventArgs.DeliveryTag, multiple: false, requeue: false, cancellationToken: token);
                        return;
                    }
                }
            };

            // Inicia consumo
            await channel.BasicConsumeAsync(queueName, autoAck: false, consumer, cancellationToken: token);
        }

        /// <summary>
        /// Copies the fetched body into a UTF-8 string and takes the message headers before the
        /// shared decoding step.
        /// </summary>
        private static async Task ConsumirFilaComTimer(BasicGetResult result, Func<Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, string, Task> handler)
        {
            var body = Encoding.UTF8.GetString(result.Body.ToArray());
            var headersRabbitMq = result.BasicProperties?.Headers?.ToDictionary();
            
            await ConsumirFila(body, headersRabbitMq, handler);
        }
        /// <summary>
        /// Same steps as ConsumirFilaComTimer, for a pushed delivery.
        /// </summary>
        private static async Task ConsumirFilaSemTimer(BasicDeliverEventArgs eventArgs, Func<Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, string, Task> handler)
        {

            var body = Encoding.UTF8.GetString(eventArgs.Body.ToArray());
            var headersRabbitMq = eventArgs.BasicProperties?.Headers?.ToDictionary();

            await ConsumirFila(body, headersRabbitMq, handler);
        }
        /// <summary>
        /// Converts each broker header to StringValues by casting its value to byte[] and decoding
        /// it as UTF-8, then calls the handler with the headers and body. A header value that is
        /// not a byte array makes the cast throw; that exception reaches the caller's general
        /// catch, so the message is nacked without requeue.
        /// </summary>
        private static async Task ConsumirFila(string body, Dictionary<string, object> headersRabbitMq, Func<Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, string, Task> handler)
        {
            var headers = new Dictionary<string, Microsoft.Extensions.Primitives.StringValues>();
            foreach (var header in headersRabbitMq!)
            {
                string decodedValue = Encoding.UTF8.GetString((byte[])header.Value);
                headers.Add(header.Key, new Microsoft.Extensions.Primitives.StringValues(decodedValue));
            }

            await handler(headers, body);
        }

        /// <summary>
        /// Builds the record for a message-driven call: a fixed Ip marker, an empty path and query
        /// string, and headers flattened to key:value pairs joined by ';', with several values
        /// joined by ','. Example: a=[1,2] and b=[3] give a:1,2;b:3. The id and response fields are
        /// left for SetLogAfterRequest.
        /// </summary>
        protected static Privinex SetLogBeforeRequest(string tipo, string metodo, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers, string json)
        {
            return new Privinex
            {
                PrivinexType = tipo,
                PrivinexIp = "Background RabbitMq",
                PrivinexRequestTime = DateTime.Now,
                PrivinexMethod = metodo,
                PrivinexPath = "",
                PrivinexRequestHeaders = string.Join(";", headers.Select(h => $"{h.Key}:{string.Join(",", h.Value.ToArray())}")),
                PrivinexRequestBody = json,
                PrivinexQueryString = ""
            };
        }
        /// <summary>
        /// Completes a record from SetLogBeforeRequest with the response time and body, assigns the
        /// next counter id and saves it. Repository failures arrive as GalronixDbException, so when
        /// this runs inside a consumption handler they lead to the retry path instead of discarding
        /// the message.
        /// </summary>
        protected async Task SetLogAfterRequest(IServiceScope scope, Privinex privinex, string jsonRetorno)
        {
            privinex.PrivinexResponseTime = DateTime.Now;
            privinex.PrivinexResponseBody = jsonRetorno;
            var repoCnt = scope.ServiceProvider.GetRequiredService<APIUtils.Database.Smart.Repository.Interface.ICntRepository>();
            privinex.PrivinexId = await repoCnt.GenerateNext("PRIVINEX", 0);

            var repoPrivinex = scope.ServiceProvider.GetRequiredService<DatabaseContext.Repository.Interface.IPrivinexRepository>();
            repoPrivinex.Add(privinex);
            await repoPrivinex.Commit();
        }

        /// <summary>
        /// The custom hook runs first, before base.StopAsync cancels the token given to
        /// ExecuteAsync and waits for it.
        /// </summary>
        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            await StopAsyncCustom(cancellationToken);
            await base.StopAsync(cancellationToken);
        }
        public virtual async Task StopAsyncCustom(CancellationToken cancellationToken)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Subclass cleanup runs before the shared connection is closed.
        /// </summary>
        public override void Dispose()
        {
            DisposeCustom();
            _connection.CloseAsync();
            base.Dispose();
        }
        public virtual void DisposeCustom()
        {
        }
        /// <summary>
        /// Loads the tenant named by the message headers into the scope's ITenantsService and
        /// returns that same instance.
        /// </summary>
        private APIUtils.Tenants.Interface.ITenantsService GetTenant(IServiceScope scope, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers)
        {
            var tenantsService = scope.ServiceProvider.GetRequiredService<APIUtils.Tenants.Interface.ITenantsService>();
            tenantsService.LoadTenantByHeader(headers);

            return tenantsService;
        }

        /// <summary>
        /// ODBC tenants skip the check. Otherwise any exception, including one from loading the
        /// tenant, or a false result from CanConnectAsync is logged and rethrown as
        /// GalronixDbException. A handler that calls this first therefore gets retry and requeue
        /// instead of having the message discarded.
        /// </summary>
        protected async Task DatabaseIsReady(IServiceScope scope, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers)
        {
            try
            {
                if (GetTenant(scope, headers).IsOdbc())
                {
                    return;
                }
                var context = scope.ServiceProvider.GetRequiredService<CommonDbContext>();
                if (!await context.Database.CanConnectAsync())
                    throw new Exception("Sem conexão!");
            }
            catch (Exception ex)
            {
                _logger.LogError($"Erro ao conectar na base: {ex.Message}");
                throw new GalronixDbException("Base ainda não pronta", ex);
            }
        }
    }
}
