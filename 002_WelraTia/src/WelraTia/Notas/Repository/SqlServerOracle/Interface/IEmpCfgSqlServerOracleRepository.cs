/*
 * SQL Server/Oracle variant of IEmpCfgRepository; it declares no members beyond the base.
 */
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle.Interface;

public interface IEmpCfgSqlServerOracleRepository : IEmpCfgRepository
{
}
