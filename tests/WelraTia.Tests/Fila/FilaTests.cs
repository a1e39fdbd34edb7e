/*
 * Runs the whole program with its RabbitMQ queue turned on and checks that notes go through the
 * queue. InitializeAsync starts the program on a free local port with a random Api suffix, and
 * DisposeAsync deletes the exchange and the two queues whose names carry that suffix. The test
 * first checks that the tenant "fora" fails its database check and puts a consult for that tenant
 * on the queue. It then posts two notes and polls the database until the background work has
 * finished both. Last, it closes the program's broker connection and posts again to get the
 * producer's error.
 */
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Primitives;
using RabbitMQ.Client;
using WelraTia.Common.Exceptions;
using WelraTia.Common.Messaging;
using WelraTia.Tests.Jobs;
using WelraTia.Tests.Start;

namespace WelraTia.Tests.Fila;

/// <summary>
/// The program with the queue on, against the RabbitMQ of scripts/hosts.sh (exchange and queues of its own, by a unique
/// "Api" name) and the stand-ins of stubs/. A second tenant, token "fora", is a SQL Server on a closed port.
/// </summary>
[Collection("Programa")]
public sealed class FilaTests : IAsyncLifetime
{
    /// <summary>
    /// Eight hex characters of a new GUID. The queue and exchange names deleted in DisposeAsync end
    /// with this value, so each run has its own queues.
    /// </summary>
    private readonly string _api = "Teste" + Guid.NewGuid().ToString("N")[..8];
    private WebApplication _app = null!;
    private HttpClient _client = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port, which is read back from _app.Urls. The tenant
        // fora points at port 1 with Connect Timeout=3, so its database calls fail within seconds
        // instead of hanging.
        _app = new WelraTia.Setup.ApplicationSetup(["--urls=http://127.0.0.1:0", "--RabbitMq:Enabled=true", "--Api=" + _api,
            "--Tenants:1:Name=fora", "--Tenants:1:Token=fora", "--Tenants:1:DatabaseType=SqlServer",
            "--Tenants:1:ConnectionString=Server=127.0.0.1,1;Database=welra;User Id=sa;Password=x;TrustServerCertificate=true;Connect Timeout=3"],
            "WelraTia", "v1", "Testes", new ApplicationSetupOptions { UseAuthToken = true, AuthEndpointSegments = ["/api/"] })
            .ConfigureAndBuildApplication();
        await _app.StartAsync();
        _client = new HttpClient { BaseAddress = new Uri(_app.Urls.First()) };
    }

    public async Task DisposeAsync()
    {
        // Opens a separate broker connection here, because the test has already closed the
        // program's own IConnection.
        var factory = new ConnectionFactory { HostName = "127.0.0.1" };
        await using (var connection = await factory.CreateConnectionAsync())
        await using (var channel = await connection.CreateChannelAsync())
        {
            await channel.QueueDeleteAsync($"notas-services/nota-enviar_{_api}");
            await channel.QueueDeleteAsync($"notas-services/nota-consultar_{_api}");
            await channel.ExchangeDeleteAsync($"nota-exchange_{_api}");
        }
        _client.Dispose();
        await _app.DisposeAsync();
    }

    [Fact]
    public async Task QueuedNotesAreEmittedAndConsultedInTheBackgroundUntilAuthorized()
    {
        using var empresa = new EmpresaTeste();
        var fora = new Dictionary<string, StringValues> { ["Authorization"] = "Bearer fora" };
        // DatabaseIsReady is protected, so the Consumidor subclass exposes it. For the tenant
        // fora, whose database cannot be reached, it must throw GalronixDbException.
        using (var scope = _app.Services.CreateScope())
            await Assert.ThrowsAsync<GalronixDbException>(() => new Consumidor().Pronto(scope, fora));
        // A consult of the tenant whose database is down goes back to the queue; the consumer goes on with the others.
        await using (var channel = await _app.Services.GetRequiredService<IConnection>().CreateChannelAsync())
            await channel.BasicPublishAsync($"nota-exchange_{_api}", $"nota-consultar_{_api}", false,
                new BasicProperties { Headers = new Dictionary<string, object?> { ["Authorization"] = "Bearer fora" } }, Encoding.UTF8.GetBytes("[\"fora\"]"));

        // The POST only queues the notes and answers with this fixed resultado. Emission and
        // consultation happen later in the background.
        Assert.Equal("Notas em fila de processamento.", (await EmitirNota(empresa.Notas)).GetProperty("resultado").GetString());

        // Checks every 2 s for at most 90 rounds, about three minutes, and stops early once both
        // rows have status 4. Nfl joins status, id and message with '|', so the prefix "4|" tests
        // the status alone.
        for (int i = 0; i < 90 && !(empresa.Nfl(1)!.ToString()!.StartsWith("4|") && empresa.Nfl(2)!.ToString()!.StartsWith("4|")); i++)
            await Task.Delay(2000);
        Assert.StartsWith("4|", empresa.Nfl(1)!.ToString());
        Assert.StartsWith("4|", empresa.Nfl(2)!.ToString());
        // One NFX row per note, found by the test's unique series.
        Assert.Equal(2L, Convert.ToInt64(JobsHost.Scalar($"SELECT COUNT(NFX_NUMERO) FROM NFX WHERE NFX_NFL_SERIE = '{empresa.Serie}'")));
        // Three logged calls made by the background consumer that answered 200 and mention this
        // series.
        Assert.Equal(3L, Convert.ToInt64(JobsHost.Scalar(
            $"SELECT COUNT(*) FROM PRIVINEX WHERE PRIVINEX_IP = 'Background RabbitMq' AND PRIVINEX_STATUS_CODE = 200 AND PRIVINEX_RESPONSE_BODY LIKE '%{empresa.Serie}%'")));

        // The broker goes away after the start: the request gets the producer's error and the notes leave the queue status.
        using var outra = new EmpresaTeste();
        // Closing the shared IConnection from DI takes the broker away for the rest of the
        // program, so the next POST reaches a producer with no connection.
        await _app.Services.GetRequiredService<IConnection>().CloseAsync();
        Assert.Equal("RabbitMQ não disponível. Serviço de consumo pausado.", (await EmitirNota(outra.Notas)).GetProperty("mensagem").GetString());
        // CONCAT_WS skips nulls, so Nfl gives just "1" only when id and message are both null. The
        // note therefore keeps the status EmpresaTeste inserted, with nothing else set.
        Assert.Equal("1", outra.Nfl(1));
    }

    /// <summary>
    /// The base is built with null dependencies. Pronto passes the scope and headers straight to
    /// DatabaseIsReady, and nothing else of the base is used here.
    /// </summary>
    private sealed class Consumidor() : ConsumerRabbitMqService(null!, null!, NullLogger<ConsumerRabbitMqService>.Instance)
    {
        public Task Pronto(IServiceScope scope, Dictionary<string, StringValues> headers) => DatabaseIsReady(scope, headers);
    }

    /// <summary>
    /// Posts to /api/v1/Nota with the main tenant's token and galronix-ambiente H. It returns the
    /// JSON body whatever the HTTP status, so callers read resultado on success and mensagem on the
    /// broker error.
    /// </summary>
    private async Task<JsonElement> EmitirNota(object corpo)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, "/api/v1/Nota") { Content = JsonContent.Create(corpo) };
        request.Headers.Add("Authorization", "Bearer " + StartHost.Token);
        request.Headers.Add("galronix-ambiente", "H");
        return await (await _client.SendAsync(request)).Content.ReadFromJsonAsync<JsonElement>();
    }
}
