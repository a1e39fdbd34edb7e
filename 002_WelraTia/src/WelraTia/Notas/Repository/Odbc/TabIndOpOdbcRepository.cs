/*
 * Supplies only the TABINDOP select list, with id and code columns, and runs no query of its own.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

public class TabIndOpOdbcRepository : Interface.ITabIndOpOdbcRepository
{
    public string GetColunasSelect()
    {
        return @"TABINDOP.TABINDOP_ID AS TabIndOpId,
          TABINDOP.TABINDOP_CODIGO AS TabIndOpCodigo";
    }
}
