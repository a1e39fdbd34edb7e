/*
 * xUnit fixture that starts WelraTia.Setup.ApplicationSetup in-process with token checks on /api/
 * paths and exposes an HttpClient aimed at its address. It records the count of successful DBSYNC
 * rows before start, so tests can see the rows start adds, and offers ODBC helpers that query the
 * test database directly.
 */
using System.Data.Odbc;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;

namespace WelraTia.Tests.Start;

/// <summary>
/// The program's start (WelraTia.Setup.ApplicationSetup, as Program.Main builds it) on a free port of 127.0.0.1.
/// A second tenant, token "sem-banco", points at a closed port.
/// </summary>
public sealed class StartHost : IAsyncLifetime
{
    public const string ConnectionString = Odbc.OdbcDatabase.ConnectionString;
    public const string Token = "welra-local";

    private WebApplication _app = null!;
    public HttpClient Client { get; private set; } = null!;
    public int DbsyncAntes { get; private set; }

    public async Task InitializeAsync()
    {
        // Counted before the app starts, since starting it is what should add a DBSYNC row.
        DbsyncAntes = DbsyncRows();
        // Port 0 lets the OS choose a free port; the Tenants:1 arguments add the second tenant.
        _app = new WelraTia.Setup.ApplicationSetup(["--urls=http://127.0.0.1:0", "--Tenants:1:Name=sem-banco", "--Tenants:1:Token=sem-banco",
            "--Tenants:1:DatabaseType=Odbc", "--Tenants:1:ConnectionString=Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=1;Database=welra;Uid=welra;Pwd=welra;"],
            "WelraTia", "v1", "Testes", new ApplicationSetupOptions { UseAuthToken = true, AuthEndpointSegments = ["/api/"] })
            .ConfigureAndBuildApplication();
        await _app.StartAsync();
        // The actual bound address is known only after StartAsync, so the client is built here.
        Client = new HttpClient { BaseAddress = new Uri(_app.Urls.First()) };
    }

    public async Task DisposeAsync()
    {
        Client.Dispose();
        await _app.DisposeAsync();
    }

    public static int DbsyncRows() =>
        Convert.ToInt32(Scalar("SELECT COUNT(*) FROM PRIVINEX WHERE PRIVINEX_TYPE = 'DBSYNC' AND PRIVINEX_STATUS_CODE = 200"));

    public static object? Scalar(string sql)
    {
        using var connection = new OdbcConnection(ConnectionString);
        connection.Open();
        using var cmd = new OdbcCommand(sql, connection);
        // Returns the first column of the first row, or null when the query yields no rows.
        return cmd.ExecuteScalar();
    }
}
