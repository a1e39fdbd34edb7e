/*
 * Sends each Privinex record to one of two storage back ends: the ODBC repository when the current
 * tenant reports IsOdbc, and the SQL Server/Oracle repository otherwise. The choice is made again
 * on every call, so Add and the Commit after it reach the same back end only while the tenant
 * stays the same. Every failure is rethrown as GalronixDbException with the original as the inner
 * exception, and the RabbitMQ consumers treat that type as a retryable database error.
 */
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.Odbc.Interface;
using WelraTia.Common.DatabaseContext.Repository.SqlServerOracle.Interface;
using APIUtils.Tenants.Interface;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.Repository
{

    public class PrivinexRepository : IPrivinexRepository
    {
        IPrivinexSqlServerOracleRepository _repoServerOracle;
        IPrivinexOdbcRepository _repoOdbc;
        ITenantsService _tenantsService;
        public PrivinexRepository(IPrivinexSqlServerOracleRepository repoServerOracle, IPrivinexOdbcRepository repoOdbc, ITenantsService tenantsService)
        {
            _repoServerOracle = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        public void Add(Privinex tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    _repoOdbc.Add(tabela);
                    return;
                }
                _repoServerOracle.Add(tabela);
            }
            catch (Exception ex)
            {
                // Wrapping gives callers one exception type to catch, whichever driver failed.
                throw new GalronixDbException("Erro Privinex Add. Erro: " + ex.Message, ex);
            }
        }

        public async Task Commit()
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    await _repoOdbc.Commit();
                    return;
                }
                await _repoServerOracle.Commit();
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Privinex Commit. Erro: " + ex.Message, ex);
            }
        }
    }
}
