/*
 * Entity Framework repository for Privinex. Add and Commit are inherited from RepositoryCommon, so
 * a record is only staged in CommonDbContext until Commit saves it, and its body is stored
 * unchanged, with no PDF substitution.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.Repository.SqlServerOracle
{
    using WelraTia.Common.DatabaseContext.SqlServerOracle;

    public class PrivinexSqlServerOracleRepository : RepositoryCommon<Privinex>, IPrivinexSqlServerOracleRepository, IPrivinexRepository
    {
        public PrivinexSqlServerOracleRepository(CommonDbContext db) : base(db)
        {
        }
    }
}
