/*
 * Reads and updates NFS rows with SQL built by hand on the ODBC connection held by the base
 * repository. GetColunasSelect supplies the select list for FindByNfl, Update rewrites only the
 * NFL link columns of one row, and EscapaAspas quotes the text values both use.
 */
using System;
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="INfsRepository" />
/// <inheritdoc cref="Interface.INfsOdbcRepository" />
public class NfsOdbcRepository : ConnectionOdbcRepository, Interface.INfsOdbcRepository
{
    #region Constructors

    /// <inheritdoc />
    public NfsOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    #endregion

    /// <inheritdoc />
    public string GetColunasSelect()
    {
        // Columns are qualified with the table name NFS, so any query embedding this list must
        // reference the table under that exact name, not an alias; the AS names are what the
        // result columns carry into the mapping.
        return @"NFS.NFS_SERIE AS NfsSerie,
          NFS.NFS_TIPO AS NfsTipo,
          NFS.NFS_NUMERO AS NfsNumero,
          NFS.NFS_NFL_SERIE AS NfsNflSerie,
          NFS.NFS_NFL_NUM AS NfsNflNum,
          NFS.NFS_NFL_SERIE_MEDICO AS NfsNflSerieMedico,
          NFS.NFS_NFL_NUM_MEDICO AS NfsNflNumMedico";
    }

    /// <inheritdoc />
    public async Task<List<Nfs>> FindByNfl(string serie, int numero)
    {
        // Several NFS rows can point to one NFL serie and number, hence the list result.
        var sql = $@"SELECT {GetColunasSelect()}
                FROM NFS
                WHERE NFS.NFS_NFL_SERIE = '{EscapaAspas(serie)}'
                  AND NFS.NFS_NFL_NUM = {numero}";

        return (await QueryAsync<Nfs>(sql)).ToList();
    }

    public void Add(Nfs tabela)
    {
        throw new NotImplementedException();
    }

    public void Update(Nfs tabela)
    {
        // The row is picked by NfsSerie, NfsNumero and NfsTipo, and only the four NFL link columns
        // change; the base helpers' output is placed without quotes, so each must supply the whole
        // SQL value.
        var sql = $@"UPDATE NFS
                    SET NFS_NFL_SERIE = {InsereStringSeNulo(tabela.NfsNflSerie)},
                        NFS_NFL_NUM = {InsereIntegerSeNulo(tabela.NfsNflNum)},
                        NFS_NFL_SERIE_MEDICO = {InsereStringSeNulo(tabela.NfsNflSerieMedico)},
                        NFS_NFL_NUM_MEDICO = {InsereIntegerSeNulo(tabela.NfsNflNumMedico)}
                    WHERE NFS_SERIE = '{EscapaAspas(tabela.NfsSerie)}'
                      AND NFS_NUMERO = {tabela.NfsNumero}
                      AND NFS_TIPO = '{EscapaAspas(tabela.NfsTipo)}'";

        ExecuteAsync(sql).Wait();
    }

    public void Delete(Nfs tabela)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Duplica as aspas simples para uso do valor em um literal SQL.
    /// </summary>
    private static string EscapaAspas(object valor)
    {
        // A null value stays null, which interpolation renders as empty text, giving the literal
        // ''; d'agua becomes d''agua.
        return valor?.ToString()?.Replace("'", "''");
    }
}
