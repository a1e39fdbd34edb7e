/*
 * Reads tax rates from EMP_IMP over ODBC for a company, tax code and sector, and both queries keep
 * only scope 'R'. GetAliquota needs a row for the exact sector.
 * GetAliquotaConsiderandoSetorDefault also accepts a row with sector code '999' when the requested
 * sector has none.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de EMP_IMP (conexão ODBC).
/// </summary>
public class EmpImpOdbcRepository : ConnectionOdbcRepository, IEmpImpOdbcRepository
{
    #region "Construtor"
    public EmpImpOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
    {
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        return @"EMP_IMP.EMP_I_ID AS EmpIId,
          EMP_IMP.EMP_I_EMP_COD AS EmpIEmpCod,
          EMP_IMP.EMP_I_STR_COD_UNID AS EmpIStrCodUnid,
          EMP_IMP.EMP_I_COD AS EmpICod,
          EMP_IMP.EMP_I_ESCOPO AS EmpIEscopo,
          EMP_IMP.EMP_I_ALIQUOTA AS EmpIAliquota";
    }
    #endregion

    #region "Consultas"
    public async Task<decimal?> GetAliquota(int codigoEmpresa, string imposto, string codigoSetor)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_IMP
                    WHERE EMP_I_EMP_COD = {codigoEmpresa}
                      AND EMP_I_ESCOPO = 'R'
                      AND EMP_I_COD = '{imposto?.Replace("'", "''")}'
                      AND EMP_I_STR_COD_UNID = '{codigoSetor?.Replace("'", "''")}'";

        var empImp = await QueryFirstOrDefaultAsync<EmpImp>(sql);

        // Null is returned both when no row matches and when the matching row's rate is null.
        return empImp?.EmpIAliquota;
    }
    public async Task<decimal?> GetAliquotaConsiderandoSetorDefault(int codigoEmpresa, string imposto, string codigoSetor)
    {
        // The ORDER BY puts the '999' row after the requested sector. With codigoSetor "010" and
        // rows for both "010" and "999", the "010" rate is returned; with only a "999" row, that
        // rate is used.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_IMP
                    WHERE EMP_I_EMP_COD = {codigoEmpresa}
                      AND EMP_I_ESCOPO = 'R'
                      AND EMP_I_COD = '{imposto?.Replace("'", "''")}'
                      AND EMP_I_STR_COD_UNID IN ('999', '{codigoSetor?.Replace("'", "''")}')
                    ORDER BY CASE WHEN EMP_I_STR_COD_UNID = '999' THEN 1 ELSE 0 END";

        var empImp = await QueryFirstOrDefaultAsync<EmpImp>(sql);

        return empImp?.EmpIAliquota;
    }
    #endregion
}
