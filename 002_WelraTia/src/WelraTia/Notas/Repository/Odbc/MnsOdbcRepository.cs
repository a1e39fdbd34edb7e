/*
 * Reads and updates MNS rows, which tie a series and number to an NFL series and number. FindByNfl
 * lists the rows tied to one NFL, and Update rewrites that tie for one row. Add and Delete throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using APIUtils.Database.Smart.Repository.Odbc;

namespace WelraTia.Notas.Repository.Odbc;

public class MnsOdbcRepository : ConnectionOdbcRepository, IMnsOdbcRepository
{
    public MnsOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    public string GetColunasSelect()
    {
        return $@"MNS.MNS_SERIE AS MnsSerie,
          MNS.MNS_NUM AS MnsNum,
          MNS.MNS_NFL_SERIE AS MnsNflSerie,
          MNS.MNS_NFL_NUM AS MnsNflNum";
    }

    /// <summary>
    /// The series is quoted with its single quotes doubled. Every matching row is collected into
    /// the returned list.
    /// </summary>
    public async Task<List<Mns>> FindByNfl(string serie, int numero)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                FROM MNS
                WHERE MNS.MNS_NFL_SERIE = '{serie?.Replace("'", "''")}'
                  AND MNS.MNS_NFL_NUM = {numero}";
        var mns = (await QueryAsync<Mns>(sql));

        return mns.ToList();
    }

    public void Add(Mns tabela) => throw new NotSupportedException();

    public void Update(Mns tabela)
    {
        string sql = $@"UPDATE MNS
                    SET MNS_NFL_SERIE = {InsereStringSeNulo(tabela.MnsNflSerie)},
                        MNS_NFL_NUM = {InsereIntegerSeNulo(tabela.MnsNflNum)}
                    WHERE MNS_SERIE = {tabela.MnsSerie}
                      AND MNS_NUM = {tabela.MnsNum}";
        // Blocks until the UPDATE finishes, so the change is done when Update returns. The row is
        // chosen by MNS_SERIE and MNS_NUM.
        ExecuteAsync(sql).Wait();
    }

    public void Delete(Mns tabela) => throw new NotSupportedException();
}
