using APIUtils.Tenants.Interface;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace APIUtils.Tenants;

/// <summary>
/// Conexão EF do tenant da requisição: SQL Server ou Oracle, conforme o tipo de banco e a string de conexão do tenant.
/// Um tenant ODBC não recebe provedor, e nenhuma conexão EF é aberta para ele.
/// </summary>
public static class TenantDbContextOptions
{
    public static void Configure(IServiceProvider serviceProvider, DbContextOptionsBuilder optionsBuilder)
    {
        var tenant = serviceProvider.GetRequiredService<ITenantsService>().GetTenant();
        if (tenant?.DatabaseType == DatabaseType.SqlServer)
            optionsBuilder.UseSqlServer(tenant.ConnectionString);
        else if (tenant?.DatabaseType == DatabaseType.Oracle)
            optionsBuilder.UseOracle(tenant.ConnectionString);
    }
}
