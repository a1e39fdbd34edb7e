using System.Data.Odbc;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace APIUtils.Migrations;

/// <summary>
/// Na partida, aplica os scripts SQL da pasta <c>db</c> da aplicação (em ordem de nome) ao banco de cada tenant ODBC,
/// um comando por vez, e registra o resultado pelo <see cref="IMigrationApi"/>: um erro por comando que falhou,
/// ou o sucesso da versão quando todos passaram.
/// </summary>
public class MigrationRunner(IServiceScopeFactory scopeFactory, ILogger<MigrationRunner> logger) : IHostedService
{
    public const string ScriptsFolder = "db";

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        foreach (var tenant in TenantsService.Tenants.Where(t => t.DatabaseType == DatabaseType.Odbc))
        {
            try
            {
                await Migrar(tenant);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Falha na migração do banco do tenant {Tenant}", tenant.Name);
            }
        }
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private async Task Migrar(Tenant tenant)
    {
        using var scope = scopeFactory.CreateScope();
        var migrationApi = scope.ServiceProvider.GetService<IMigrationApi>();
        if (migrationApi == null)
            return;
        scope.ServiceProvider.GetRequiredService<ITenantsService>()
            .LoadTenantByHeader(new Dictionary<string, StringValues> { [TenantsService.TokenHeader] = tenant.Token });
        migrationApi.SetScope(scope);
        string versao = migrationApi.GetVersion();

        using var connection = new OdbcConnection(tenant.ConnectionString);
        await connection.OpenAsync();
        bool sucesso = true;
        string pasta = Path.Combine(AppContext.BaseDirectory, ScriptsFolder);
        var scripts = Directory.Exists(pasta) ? Directory.GetFiles(pasta, "*.sql").Order() : Enumerable.Empty<string>();
        foreach (var comando in scripts.SelectMany(s => Comandos(File.ReadAllText(s))))
        {
            try
            {
                using var cmd = new OdbcCommand(comando, connection);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception ex)
            {
                sucesso = false;
                await migrationApi.InserirLogErro(versao, comando, ex.Message);
            }
        }
        if (sucesso)
            await migrationApi.InserirLog(versao);
        logger.LogInformation("Migração do banco do tenant {Tenant} ({Api} {Versao}): {Resultado}",
            tenant.Name, migrationApi.GetApi(), versao, sucesso ? "sucesso" : "com erros");
    }

    /// <summary>Comandos de um script: sem as linhas de comentário, o texto entre os ';'.</summary>
    private static IEnumerable<string> Comandos(string script) =>
        string.Join('\n', script.Split('\n').Where(l => !l.TrimStart().StartsWith("--")))
            .Split(';')
            .Select(c => c.Trim())
            .Where(c => c.Length > 0);
}
