/*
 * Reads one INI row for an ODBC tenant, with single quotes doubled inside the section and key
 * literals. The aliases match Ini's properties so the base class can map them, and only the first
 * row is used.
 */
using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository.Interface;

namespace APIUtils.Database.Smart.Repository.Odbc;

public class IniOdbcRepository(TransactionContextOdbc ctx) : ConnectionOdbcRepository(ctx), IIniRepository
{
    public async Task<Ini?> FindBySectionAndKey(string section, string key)
    {
        return await QueryFirstOrDefaultAsync<Ini>($@"SELECT INI_SECAO AS IniSecao, INI_CHAVE AS IniChave, INI_VALOR AS IniValor
                    FROM INI
                    WHERE INI_SECAO = '{section.Replace("'", "''")}'
                      AND INI_CHAVE = '{key.Replace("'", "''")}'");
    }
}
