/*
 * Reads one company setting from EMP_CFG, keyed by a setting code and a company number, and falls
 * back to a default supplied by the caller.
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
  public class EmpCfgMaxDbRepository : ConnectionMaxDbRepository, IEmpCfgMaxDbRepository, IEmpCfgRepository
    {
    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"EMP_CFG.EMP_CFG_DOM_CFG_COD AS EmpCfgDomCfgCod,
          EMP_CFG.EMP_CFG_EMP_COD AS EmpCfgEmpCod,
          EMP_CFG.EMP_CFG_VALOR AS EmpCfgValor";
      return select;
    }
#endregion

    #region CONSTRUTOR
    public EmpCfgMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
    {
    }
    #endregion

    #region GET BY ...

    public async Task<string> GetValor (string configuracao, int empresa, string valor_default)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP_CFG
                    WHERE EMP_CFG_DOM_CFG_COD = '{configuracao?.Replace("'", "''")}'
                      AND EMP_CFG_EMP_COD = {empresa}"
      ;

      EmpCfg empCfg = await base.QueryFirstOrDefaultAsync<EmpCfg>(query);

      // A missing row and a stored null or empty value are treated the same way. GetValor("X", 5,
      // "N") returns "N" in both cases, and only a non-empty stored value replaces the default.
      return (empCfg == null || string.IsNullOrEmpty(empCfg.EmpCfgValor)) ? valor_default : empCfg?.EmpCfgValor;
    }
    #endregion
  }
}
