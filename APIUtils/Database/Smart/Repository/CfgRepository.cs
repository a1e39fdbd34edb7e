using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Repository;

/// <summary>
/// Tabela CFG do tenant: SQL Server/Oracle pela conexão EF do tenant; tenants ODBC seguem para o <see cref="CfgOdbcRepository"/>.
/// </summary>
public class CfgRepository(ITenantsService tenantsService, CfgOdbcRepository cfgOdbcRepository, TenantDbContext db) : ICfgRepository
{
    public async Task<bool> Get()
    {
        if (tenantsService.IsOdbc())
            return await cfgOdbcRepository.Get();

        await db.Database.SqlQueryRaw<int>("SELECT COUNT(*) AS Value FROM CFG").ToListAsync();
        return true;
    }
}
