/*
 * ODBC variant of IMnsRepository, adding one member, GetColunasSelect, which returns a string.
 */
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc.Interface;

public interface IMnsOdbcRepository : IMnsRepository
{
    string GetColunasSelect();
}
