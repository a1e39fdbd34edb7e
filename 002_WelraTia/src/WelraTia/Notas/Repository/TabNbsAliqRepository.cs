/*
 * Routes TabNbsAliq reads and writes either to an ODBC repository or to a SQL Server/Oracle
 * repository. The choice is made by asking the tenants service, on every call, whether the current
 * tenant uses ODBC. Each method passes its arguments on unchanged and rewraps any exception in a
 * GalronixDbException that carries the operation name and the original message; this includes an
 * exception thrown by the tenant check itself. Add, Update, Delete and Commit each repeat the
 * check, so a sequence of them reaches the same backend only while the tenant's answer stays the
 * same.
 */
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;
using RabbitMQ.Client;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository
{
    public class TabNbsAliqRepository : ITabNbsAliqRepository
    {
        private ITabNbsAliqSqlServerOracleRepository repositorySqlServerOracle;
        private ITabNbsAliqOdbcRepository repositoryOdbc;
        private ITenantsService _tenantsService;

        public TabNbsAliqRepository(ITabNbsAliqSqlServerOracleRepository repoServerOracle,
                                  ITabNbsAliqOdbcRepository repoOdbc,
                                  ITenantsService tenantsService)
        {
            repositorySqlServerOracle = repoServerOracle;
            repositoryOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        public void Add(TabNbsAliq tabela)
        {
            try
            {
                // The early return keeps the SQL Server/Oracle call from also running for ODBC
                // tenants. Every method follows the same pattern.
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Add(tabela);
                    return;
                }
                repositorySqlServerOracle.Add(tabela);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, so its type and stack
                // trace survive the rewrap.
                throw new GalronixDbException($"Erro TabNbsAliq Add. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Commit is awaited inside the try, so failures from the asynchronous save are rewrapped
        /// as well, not only synchronous ones.
        /// </summary>
        public async Task Commit()
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    await repositoryOdbc.Commit();
                    return;
                }
                await repositorySqlServerOracle.Commit();
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Commit. Erro: {ex.Message}", ex);
            }
        }

        public void Delete(TabNbsAliq tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Delete(tabela);
                    return;
                }
                repositorySqlServerOracle.Delete(tabela);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Delete. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// The method returns whatever the chosen backend returns, null included. The error message
        /// also lists all four filter values, so a failing lookup can be identified.
        /// </summary>
        public async Task<TabNbsAliq> GetByFilter(int tabNbsId, int codigoEmpresa, string uf, DateTime dataEmissao)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    return await repositoryOdbc.GetByFilter(tabNbsId, codigoEmpresa, uf, dataEmissao);
                }
                return await repositorySqlServerOracle.GetByFilter(tabNbsId, codigoEmpresa, uf, dataEmissao);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq GetByFilter: {tabNbsId}, {codigoEmpresa}, {uf}, {dataEmissao}. Erro: {ex.Message}", ex);
            }
        }

        public void Update(TabNbsAliq tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Update(tabela);
                    return;
                }
                repositorySqlServerOracle.Update(tabela);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Update. Erro: {ex.Message}", ex);
            }
        }
    }
}
