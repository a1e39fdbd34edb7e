using APIUtils.Database.Smart.Repository;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Settings;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace APIUtils.Database.Smart;

public static class SmartDatabaseServiceCollectionExtensions
{
    /// <summary>
    /// Acesso ao banco SMART do tenant da requisição: o tenant, a transação ODBC do escopo, a conexão EF do tenant
    /// e os repositórios CNT, CFG e INI da biblioteca. O <see cref="ICntRepository"/> daqui atende só tenants ODBC;
    /// a aplicação registra depois o seu, que atende SQL Server/Oracle e repassa os tenants ODBC ao <see cref="CntOdbcRepository"/>.
    /// </summary>
    public static IServiceCollection AddSmartDatabase(this IServiceCollection services)
    {
        services.AddHttpContextAccessor();
        services.TryAddScoped<ITenantsService, TenantsService>();
        services.TryAddScoped<TransactionContextOdbc>();
        services.AddDbContext<TenantDbContext>(TenantDbContextOptions.Configure, ServiceLifetime.Scoped, ServiceLifetime.Scoped);

        services.TryAddScoped<CntOdbcRepository>();
        services.TryAddScoped<CfgOdbcRepository>();
        services.TryAddScoped<IniOdbcRepository>();
        services.TryAddScoped<ICntRepository, CntOdbcRepository>();
        services.TryAddScoped<ICfgRepository, CfgRepository>();
        services.TryAddScoped<IIniRepository, IniRepository>();
        services.TryAddScoped<IIniService, IniService>();
        return services;
    }
}
