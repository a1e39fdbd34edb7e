/*
 * ODBC variant of IEmpCfgRepository, adding one member, GetColunasSelect, which returns a string.
 */
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc.Interface;

public interface IEmpCfgOdbcRepository : IEmpCfgRepository
{
    string GetColunasSelect();
}
