/*
 * Reads one company configuration value from EMP_CFG over ODBC, keyed by configuration code and
 * company number, and falls back to a default given by the caller.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de EMP_CFG (conexão ODBC).
/// </summary>
public class EmpCfgOdbcRepository : ConnectionOdbcRepository, IEmpCfgOdbcRepository
{
    #region "Construtor"
    public EmpCfgOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
    {
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        return @"EMP_CFG.EMP_CFG_DOM_CFG_COD AS EmpCfgDomCfgCod,
          EMP_CFG.EMP_CFG_EMP_COD AS EmpCfgEmpCod,
          EMP_CFG.EMP_CFG_VALOR AS EmpCfgValor";
    }
    #endregion

    #region "Consultas"
    public async Task<string?> GetValor(string configuracao, int empresa, string? valor_default)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_CFG
                    WHERE EMP_CFG_DOM_CFG_COD = '{configuracao?.Replace("'", "''")}'
                      AND EMP_CFG_EMP_COD = {empresa}";

        var empCfg = await QueryFirstOrDefaultAsync<EmpCfg>(sql);

        // A missing row and a stored null or empty value both return valor_default, e.g. an empty
        // EMP_CFG_VALOR with default "N" returns "N". Whitespace-only values count as present and
        // are returned as stored.
        if (empCfg == null || string.IsNullOrEmpty(empCfg.EmpCfgValor))
        {
            return valor_default;
        }
        else
        {
            return empCfg?.EmpCfgValor;
        }
    }
    #endregion
}
