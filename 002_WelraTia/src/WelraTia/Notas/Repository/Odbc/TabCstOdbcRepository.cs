/*
 * Supplies only the TABCST select list and runs no query; columns are qualified with TABCST, so
 * the enclosing query must use that table name, and the aliases differ from the column suffixes.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="Interface.ITabCstOdbcRepository" />
public class TabCstOdbcRepository : Interface.ITabCstOdbcRepository
{
    public string GetColunasSelect()
    {
        return @"TABCST.TABCST_ID AS TabCstId,
          TABCST.TABCST_CST AS TabCstCst,
          TABCST.TABCST_CLASSTRIB AS TabCstClassTrib,
          TABCST.TABCST_PERC_REDU_MUN AS TabCstPercReduMunicipal,
          TABCST.TABCST_PERC_REDU_EST AS TabCstPercReduEstadual,
          TABCST.TABCST_PERC_REDU_FED AS TabCstPercReduFederal";
    }
}
