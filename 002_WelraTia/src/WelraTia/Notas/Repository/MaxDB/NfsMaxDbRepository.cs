/*
 * Reads and updates rows of the NFS table, which link to NFL notas through serie and number pairs,
 * using SQL text built with quoting helpers. Insert and delete are not available here: both throw
 * NotSupportedException.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB;

public class NfsMaxDbRepository(TransactionContextMaxDb ctx) : ConnectionMaxDbRepository(ctx), INfsMaxDbRepository
{
    private static string? EscapaAspas(string? valor)
        => valor?.Replace("'", "''");

    /// <summary>
    /// Gives the bare number or the unquoted keyword NULL.
    /// </summary>
    private static string InsereIntegerSeNulo(int? valor) 
        => valor != null ? $"{valor}" : "NULL";

    /// <summary>
    /// Null and empty both become NULL; any other value is quote-doubled and wrapped in quotes.
    /// </summary>
    private static string InsereStringSeNulo(string? valor) 
        => !string.IsNullOrEmpty(valor) ? $"'{EscapaAspas(valor)}'" : "NULL";

    /// <summary>
    /// Aliases each NFS column to its Nfs property name so query results map by name.
    /// </summary>
    public  string GetColunasSelect()
    {
        return @$"NFS.NFS_SERIE AS NfsSerie,
          NFS.NFS_TIPO AS NfsTipo,
          NFS.NFS_NUMERO AS NfsNumero,
          NFS.NFS_NFL_SERIE AS NfsNflSerie,
          NFS.NFS_NFL_NUM AS NfsNflNum,
          NFS.NFS_NFL_SERIE_MEDICO AS NfsNflSerieMedico,
          NFS.NFS_NFL_NUM_MEDICO AS NfsNflNumMedico";
    }

    /// <summary>
    /// Returns every NFS row that points to the given NFL serie and number, or an empty list when
    /// none do.
    /// </summary>
    public async Task<List<Nfs>> FindByNfl(string serie, int numero)
    {
        var sql = @$"SELECT {GetColunasSelect()}
                FROM NFS
                WHERE NFS.NFS_NFL_SERIE = '{EscapaAspas(serie)}'
                  AND NFS.NFS_NFL_NUM = {numero}";

        var retorno = await QueryAsync<Nfs>(sql);
        return retorno.ToList();
    }

    public void Add(Nfs tabela)
    {
        throw new NotSupportedException();
    }

    public void Update(Nfs tabela)
    {
        // Only the four link columns change. The row is found by the triple NFS_SERIE, NFS_NUMERO
        // and NFS_TIPO. A null or empty link value writes NULL, which clears that link.
        var sql = @$"UPDATE NFS
                    SET NFS_NFL_SERIE = {InsereStringSeNulo(tabela.NfsNflSerie)},
                        NFS_NFL_NUM = {InsereIntegerSeNulo(tabela.NfsNflNum)},
                        NFS_NFL_SERIE_MEDICO = {InsereStringSeNulo(tabela.NfsNflSerieMedico)},
                        NFS_NFL_NUM_MEDICO = {InsereIntegerSeNulo(tabela.NfsNflNumMedico)}
                    WHERE NFS_SERIE = '{EscapaAspas(tabela.NfsSerie)}'
                      AND NFS_NUMERO = {tabela.NfsNumero}
                      AND NFS_TIPO = '{EscapaAspas(Convert.ToString(tabela.NfsTipo))}'";
        ExecuteAsync(sql).Wait();
    }

    public void Delete(Nfs tabela)
    {
        throw new NotSupportedException();
    }
}
