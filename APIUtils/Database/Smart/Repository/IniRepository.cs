using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Repository;

/// <summary>
/// Tabela INI do tenant: SQL Server/Oracle pela conexão EF do tenant; tenants ODBC seguem para o <see cref="IniOdbcRepository"/>.
/// </summary>
public class IniRepository(ITenantsService tenantsService, IniOdbcRepository iniOdbcRepository, TenantDbContext db) : IIniRepository
{
    public async Task<Ini?> FindBySectionAndKey(string section, string key)
    {
        if (tenantsService.IsOdbc())
            return await iniOdbcRepository.FindBySectionAndKey(section, key);

        var linhas = await db.Database.SqlQuery<Ini>($@"SELECT INI_SECAO AS IniSecao, INI_CHAVE AS IniChave, INI_VALOR AS IniValor
                    FROM INI
                    WHERE INI_SECAO = {section}
                      AND INI_CHAVE = {key}").ToListAsync();
        return linhas.FirstOrDefault();
    }
}
