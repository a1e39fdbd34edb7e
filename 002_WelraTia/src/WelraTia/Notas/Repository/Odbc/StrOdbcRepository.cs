/*
 * Supplies only the STR select list; the class has no connection and runs no query of its own.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="Interface.IStrOdbcRepository" />
public class StrOdbcRepository : Interface.IStrOdbcRepository
{
    public string GetColunasSelect()
    {
        return @"STR.STR_COD AS StrCod,
          STR.STR_EMP_COD AS StrEmpCod";
    }
}
