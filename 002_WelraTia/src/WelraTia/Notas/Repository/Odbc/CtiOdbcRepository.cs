/*
 * Supplies only the CTI column list, with CTI-prefixed aliases, for other repositories to embed in
 * their SQL; it runs no queries and holds no connection.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de CTI (conexão ODBC).
/// </summary>
public class CtiOdbcRepository : ICtiOdbcRepository
{
    #region "SQL"
    public string GetColunasSelect()
    {
        return @"CTI.CTI_ATV_COD AS CtiAtvCod,
          CTI.CTI_CDE_COD AS CtiCdeCod,
          CTI.CTI_COD_TRIB AS CtiCodTrib,
          CTI.CTI_CODIGO_CONTRIBUINTE AS CtiCodigoContribuinte";

    }
    #endregion
}
