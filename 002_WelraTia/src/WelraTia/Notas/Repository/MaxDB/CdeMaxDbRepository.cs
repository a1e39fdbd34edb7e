/*
 * Finds cities in the CDE table by exact name, by name and state, by numeric code, or by partial
 * name within a state. Text arguments have each single quote doubled before they are placed inside
 * a quoted SQL literal, so D'Oeste is written as D''Oeste and stays one literal. Each method
 * returns the first row the query yields.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System;
using System.Threading.Tasks;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class CdeMaxDbRepository : ConnectionMaxDbRepository, ICdeMaxDbRepository, ICdeRepository, IMaxDbRepository
    {
    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"CDE.CDE_COD AS CdeCod,
          CDE.CDE_NOME AS CdeNome,
          CDE.CDE_UFE_SIGLA AS CdeUfeSigla,
          CDE.CDE_IBGE AS CdeIbge,
          CDE.CDE_PAI_SIGLA AS CdePaiSigla,
          CDE.CDE_DEL_LOGICA AS CdeDelLogica";
      return select;
    }
    #endregion

    #region CONSTRUTOR
    public CdeMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
    {
    }
    #endregion

    #region GET BY ...
    public async Task<Cde> GetByNome (string nome)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME = '{nome?.Replace("'", "''")}'"
      ;

      Cde cde = await base.QueryFirstOrDefaultAsync<Cde>(query);

      return cde;
    }

    public async Task<Cde> GetByNomeUf (string nome, string uf)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME = '{nome?.Replace("'", "''")}'
                      AND CDE_UFE_SIGLA = '{uf?.Replace("'", "''")}'"
      ;

      Cde cde = await base.QueryFirstOrDefaultAsync<Cde>(query);

      return cde;
    }

    /// <summary>
    /// Unlike GetLikeByNomeUf, this lookup and the exact-name lookups do not exclude rows whose
    /// CDE_DEL_LOGICA is 'S'.
    /// </summary>
    public async Task<Cde> GetByKey (decimal codigo)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_COD = {codigo}"
      ;

      Cde cde = await base.QueryFirstOrDefaultAsync<Cde>(query);

      return cde;
    }

    /// <summary>
    /// Matches any name that contains the text and skips rows marked 'S' in CDE_DEL_LOGICA. There
    /// is no ORDER BY, so when several cities in the state contain the text, for example "Rio", the
    /// query does not fix which one comes back.
    /// </summary>
    public async Task<Cde> GetLikeByNomeUf (string nome, string uf)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME LIKE '%{nome?.Replace("'", "''")}%'
                      AND CDE_UFE_SIGLA = '{uf?.Replace("'", "''")}'
                      AND CDE_DEL_LOGICA <> 'S'"
      ;

      Cde cde = await base.QueryFirstOrDefaultAsync<Cde>(query);

      return cde;
    }
    #endregion
  }
}
