/*
 * Routes Bai lookups by integer code to the ODBC or _repoSSO backend on each call, as the tenant
 * service decides. Any backend failure is wrapped in GalronixDbException, with the original kept
 * as the inner exception.
 */
using System;
using System.Threading.Tasks;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository
{
    public class BaiRepository : IBaiRepository
    {
        private IBaiSqlServerOracleRepository _repoSSO;
        private IBaiOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;

        public BaiRepository(
            IBaiSqlServerOracleRepository repoServerOracle,
            IBaiOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// The await sits inside the try, so faults raised while the backend task runs are wrapped
        /// too, not only errors thrown before it starts. A failure for codigo 7 reads "Erro Bai
        /// GetByCodigo: 7. Erro: ...".
        /// </summary>
        public async Task<Bai> GetByCodigo(int codigo)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetByCodigo(codigo);
                }

                return await _repoSSO.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Bai GetByCodigo: {codigo}. Erro: {ex.Message}", ex);
            }
        }
    }
}
