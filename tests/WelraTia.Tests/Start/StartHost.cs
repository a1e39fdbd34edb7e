using Xunit;
using System.Data.Odbc;
using APIUtils.Migrations;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using WelraTia.Common.Controllers;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.Odbc;
using WelraTia.Common.Logging;
using WelraTia.Common.Service;
using WelraTia.Common.Service.Interface;
using WelraTia.Migrations;

namespace WelraTia.Tests.Start;

/// <summary>
/// The program's start as far as it builds without the SQL Server/Oracle side: ApplicationSetupBase with the
/// registrations of WelraTia.Setup.ApplicationSetup that need only ODBC, on a free port of 127.0.0.1.
/// A second tenant, token "sem-banco", points at a closed port.
/// </summary>
public sealed class StartHost : IAsyncLifetime
{
    public const string ConnectionString = "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=welra;Uid=welra;Pwd=welra;";
    public const string Token = "welra-local";

    private WebApplication _app = null!;
    public HttpClient Client { get; private set; } = null!;
    public int DbsyncAntes { get; private set; }

    public async Task InitializeAsync()
    {
        DbsyncAntes = DbsyncRows();
        _app = new Setup(["--urls=http://127.0.0.1:0", "--Tenants:1:Name=sem-banco", "--Tenants:1:Token=sem-banco",
            "--Tenants:1:DatabaseType=Odbc", "--Tenants:1:ConnectionString=Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=1;Database=welra;Uid=welra;Pwd=welra;"])
            .ConfigureAndBuildApplication();
        await _app.StartAsync();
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
        return cmd.ExecuteScalar();
    }

    private class Setup(string[] args) : ApplicationSetupBase(args, "WelraTia", "v1", "Testes", new ApplicationSetupOptions
    {
        UseAuthToken = true,
        AuthEndpointSegments = ["/api/"]
    })
    {
        protected override void RegisterInjectedServices(IServiceCollection services)
        {
            services.AddScoped<IMigrationApi, MigrationApiGalronix>();
            services.AddScoped<IVerificaConexaoService, VerificaConexaoService>();
            services.AddScoped<IPrivinexRepository, PrivinexOdbcRepository>();
            services.AddTransient<RequestLoggerMiddleware>();
            services.AddControllers().AddApplicationPart(typeof(TestController).Assembly);
        }

        protected override void RegisterDatabaseContext(IServiceCollection services)
        {
        }

        protected override void AddCustomMiddleware(WebApplication app)
        {
            app.UseMiddleware<RequestVersionMiddleware>();
            app.UseMiddleware<RequestLoggerMiddleware>();
        }
    }
}
