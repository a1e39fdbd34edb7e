/*
 * Fetches a company's EmpNfpn record and its GetCodigoOperacao value by company code. Each call is
 * routed to the ODBC or _repoSSO backend as the tenant service reports, and failures are wrapped
 * in GalronixDbException.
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
    public class EmpNfPnRepository : IEmpNfPnRepository
    {
        private IEmpNfPnSqlServerOracleRepository _repoSSO;
        private IEmpNfPnOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;
        /// <summary>
        /// All three dependencies are stored exactly as given and none is checked here. A missing
        /// backend therefore shows up only when a call is routed to it, and it then surfaces
        /// wrapped in GalronixDbException.
        /// </summary>
        public EmpNfPnRepository(
            IEmpNfPnSqlServerOracleRepository repoServerOracle,
            IEmpNfPnOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// The EmpNfpn from the chosen backend, including a null, is returned untouched.
        /// </summary>
        public async Task<EmpNfpn> GetByKey(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetByKey(codigoEmpresa);
                }

                return await _repoSSO.GetByKey(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpNfpn GetByKey: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }

        }

        /// <summary>
        /// The error message labels the entity EmpNfpn, so a failure for company 12 reads "Erro
        /// EmpNfpn GetCodigoOperacao: 12. Erro: ...".
        /// </summary>
        public async Task<string> GetCodigoOperacao(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetCodigoOperacao(codigoEmpresa);
                }

                return await _repoSSO.GetCodigoOperacao(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpNfpn GetCodigoOperacao: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }

        }
    }
}
