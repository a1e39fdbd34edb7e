using System.Data.Odbc;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;

namespace APIUtils.Database.Smart.Repository.Odbc;

/// <summary>
/// Contador CNT de um tenant ODBC. Usa uma conexão e uma transação próprias, para que o número fique
/// reservado mesmo que a transação do escopo seja desfeita.
/// </summary>
public class CntOdbcRepository(ITenantsService tenantsService) : ICntRepository
{
    public async Task<int> GenerateNext(string cntTipo, short cntSerie = 0)
    {
        var tenant = tenantsService.GetTenant() ?? throw new InvalidOperationException("Tenant não encontrado.");
        using var connection = new OdbcConnection(tenant.ConnectionString);
        await connection.OpenAsync();
        using var transaction = connection.BeginTransaction();

        string where = $"WHERE CNT_TIPO = '{cntTipo.Replace("'", "''")}' AND CNT_SERIE = {cntSerie}";
        using var cmd = new OdbcCommand($"UPDATE CNT SET CNT_NUM = CNT_NUM + 1 {where}", connection, transaction);
        int numero = 1;
        if (await cmd.ExecuteNonQueryAsync() == 0)
        {
            cmd.CommandText = $"INSERT INTO CNT (CNT_TIPO, CNT_SERIE, CNT_NUM) VALUES ('{cntTipo.Replace("'", "''")}', {cntSerie}, 1)";
            await cmd.ExecuteNonQueryAsync();
        }
        else
        {
            cmd.CommandText = $"SELECT CNT_NUM FROM CNT {where}";
            numero = Convert.ToInt32(await cmd.ExecuteScalarAsync());
        }
        transaction.Commit();
        return numero;
    }
}
