/*
 * Groups the SQL Server/Oracle side under IPrivinexRepository; it adds no members of its own.
 */
using WelraTia.Common.DatabaseContext.Repository.Interface;

namespace WelraTia.Common.DatabaseContext.Repository.SqlServerOracle.Interface
{
    public interface IPrivinexSqlServerOracleRepository : IPrivinexRepository
    {
    }
}
