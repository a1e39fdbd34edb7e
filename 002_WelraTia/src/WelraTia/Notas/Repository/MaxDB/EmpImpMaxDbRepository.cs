/*
 * Fetches a company's tax rate from EMP_IMP for one tax code and sector, looking only at rows
 * whose scope is 'R'. Both methods return just EmpIAliquota, or null when no row matches.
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
  public class EmpImpMaxDbRepository : ConnectionMaxDbRepository, IEmpImpMaxDbRepository, IEmpImpRepository
    {
    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"EMP_IMP.EMP_I_ID AS EmpIId,
          EMP_IMP.EMP_I_EMP_COD AS EmpIEmpCod,
          EMP_IMP.EMP_I_STR_COD_UNID AS EmpIStrCodUnid,
          EMP_IMP.EMP_I_COD AS EmpICod,
          EMP_IMP.EMP_I_ESCOPO AS EmpIEscopo,
          EMP_IMP.EMP_I_ALIQUOTA AS EmpIAliquota";
      return select;
    }
#endregion

    #region CONSTRUTOR
    public EmpImpMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
    {
    }
    #endregion

    #region GET BY ...

    public async Task<decimal?> GetAliquota (int codigoEmpresa, string imposto, string codigoSetor)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP_IMP
                    WHERE EMP_I_EMP_COD = {codigoEmpresa}
                      AND EMP_I_ESCOPO = 'R'
                      AND EMP_I_COD = '{imposto?.Replace("'", "''")}'
                      AND EMP_I_STR_COD_UNID = '{codigoSetor?.Replace("'", "''")}'"
      ;

      EmpImp empImp = await base.QueryFirstOrDefaultAsync<EmpImp>(query);

      return empImp?.EmpIAliquota;
    }

    /// <summary>
    /// Accepts either the requested sector or sector '999', and the CASE puts the requested sector
    /// first (0 sorts before 1). With rows for '15' and '999', a call for '15' gets the '15' rate.
    /// With only the '999' row, the same call gets the '999' rate.
    /// </summary>
    public async Task<decimal?> GetAliquotaConsiderandoSetorDefault (int codigoEmpresa, string imposto, string codigoSetor)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP_IMP
                    WHERE EMP_I_EMP_COD = {codigoEmpresa}
                      AND EMP_I_ESCOPO = 'R'
                      AND EMP_I_COD = '{imposto?.Replace("'", "''")}'
                      AND EMP_I_STR_COD_UNID IN ('999', '{codigoSetor?.Replace("'", "''")}')
                    ORDER BY CASE WHEN EMP_I_STR_COD_UNID = '999' THEN 1 ELSE 0 END"
      ;

      EmpImp empImp = await base.QueryFirstOrDefaultAsync<EmpImp>(query);

      return empImp?.EmpIAliquota;
    }
    #endregion
  }
}
