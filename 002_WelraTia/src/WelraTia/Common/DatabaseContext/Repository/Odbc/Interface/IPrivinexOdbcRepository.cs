/*
 * Extends IPrivinexRepository for ODBC, adding one member, GetColunasSelect, which returns a
 * string.
 */
using WelraTia.Common.DatabaseContext.Repository.Interface;

namespace WelraTia.Common.DatabaseContext.Repository.Odbc.Interface
{
    public interface IPrivinexOdbcRepository : IPrivinexRepository
    {
        string GetColunasSelect();
    }
}
