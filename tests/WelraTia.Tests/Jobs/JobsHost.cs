using System.Data.Odbc;
using System.Net.Http.Json;
using System.Text.Json;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using WelraTia.Tests.Start;

namespace WelraTia.Tests.Jobs;

/// <summary>
/// The program (WelraTia.Setup.ApplicationSetup) on a free port of 127.0.0.1, its invoice and IBPT APIs at the stand-ins
/// of stubs/ (appsettings.json). A second tenant, token "welra-reforma", is the schema welra_reforma of the same database
/// (its own tables, made by the start's migration) with INI CADGF/NTREFORMA = S, so that the reform's taxes are assembled
/// without changing the shared INI. The settings (APIUtils.Settings.AppSettings) are one per process, so the classes that
/// start the program share the collection "Programa" and run one after the other.
/// </summary>
public sealed class JobsHost : IAsyncLifetime
{
    public const string Reforma = "welra-reforma";

    private WebApplication _app = null!;
    private HttpClient _client = null!;
    public HttpClient Client => _client;

    public async Task InitializeAsync()
    {
        // The schema is created before the program starts, because the reform tenant's connection
        // string sets search_path to it through psqlODBC's pqopt. IF NOT EXISTS is needed since
        // each test class gets its own JobsHost and runs this again.
        Execute("CREATE SCHEMA IF NOT EXISTS welra_reforma");
        // Port 0 lets the OS choose a free port.
        _app = new WelraTia.Setup.ApplicationSetup(["--urls=http://127.0.0.1:0", "--Tenants:1:Name=reforma", "--Tenants:1:Token=" + Reforma,
            "--Tenants:1:DatabaseType=Odbc", "--Tenants:1:ConnectionString=" + StartHost.ConnectionString + "pqopt={options=-csearch_path=welra_reforma,public};"],
            "WelraTia", "v1", "Testes", new ApplicationSetupOptions { UseAuthToken = true, AuthEndpointSegments = ["/api/"] })
            .ConfigureAndBuildApplication();
        await _app.StartAsync();
        // ON CONFLICT DO NOTHING, because every class's fixture inserts this again.
        Execute("INSERT INTO welra_reforma.INI VALUES ('CADGF', 'NTREFORMA', 'S') ON CONFLICT DO NOTHING");
        // Urls holds the port actually bound only after StartAsync, so the client is made here.
        _client = new HttpClient { BaseAddress = new Uri(_app.Urls.First()) };
    }

    public async Task DisposeAsync()
    {
        _client.Dispose();
        await _app.DisposeAsync();
    }

    /// <summary>POST to the program; the "resultado" of its answer, or the whole answer when it has none.</summary>
    public async Task<JsonElement> Post(string path, object? corpo, string? ambiente = "H", string token = StartHost.Token)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = corpo == null ? null : JsonContent.Create(corpo) };
        request.Headers.Add("Authorization", "Bearer " + token);
        // Without this header the program answers "O ambiente é obrigatório".
        if (ambiente != null)
            request.Headers.Add("galronix-ambiente", ambiente);
        var resposta = await (await _client.SendAsync(request)).Content.ReadFromJsonAsync<JsonElement>();
        // When "resultado" is null, as for an empty note list, the whole answer comes back, with
        // its message at the top level.
        return resposta.GetProperty("resultado") is { ValueKind: not JsonValueKind.Null } r ? r : resposta;
    }

    public static void Execute(string sql, string schema = "public")
    {
        using var connection = new OdbcConnection(StartHost.ConnectionString);
        connection.Open();
        // search_path puts the given schema before public, so unqualified table names resolve to
        // the tenant's tables first.
        new OdbcCommand($"SET search_path TO {schema},public; {sql}", connection).ExecuteNonQuery();
    }

    public static object? Scalar(string sql, string schema = "public")
    {
        using var connection = new OdbcConnection(StartHost.ConnectionString);
        connection.Open();
        // The SET runs as its own command so that ExecuteScalar reads only the query.
        new OdbcCommand($"SET search_path TO {schema},public", connection).ExecuteNonQuery();
        return new OdbcCommand(sql, connection).ExecuteScalar();
    }
}
