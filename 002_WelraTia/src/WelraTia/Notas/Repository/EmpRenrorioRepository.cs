/*
 * Answers two yes/no questions about a company code, IsEmpresaPadraoNacional and
 * ExecutaResolveAposCancelarFalhar. Each is forwarded to whichever backend, ODBC or _repoSSO, the
 * tenant service selects on that call. Exceptions from either backend are always rethrown as
 * GalronixDbException and are never turned into false.
 */
using System;
using System.Threading.Tasks;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository
{
    public class EmpRenrorioRepository : IEmpRenrorioRepository
    {
        private IEmpRenrorioSqlServerOracleRepository _repoSSO;
        private IEmpRenrorioOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;
        public EmpRenrorioRepository(
            IEmpRenrorioSqlServerOracleRepository repoServerOracle,
            IEmpRenrorioOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// The backend's true or false is returned unchanged. A failure for empCod 5 reads "Erro
        /// EmpRenrorio IsEmpresaPadraoNacional: 5. Erro: ...".
        /// </summary>
        public async Task<bool> IsEmpresaPadraoNacional(int empCod)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.IsEmpresaPadraoNacional(empCod);
                }

                return await _repoSSO.IsEmpresaPadraoNacional(empCod);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpRenrorio IsEmpresaPadraoNacional: {empCod}. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Only returns the backend's bool; nothing is executed here beyond the routed call and the
        /// error wrapping.
        /// </summary>
        public async Task<bool> ExecutaResolveAposCancelarFalhar(int empCod)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.ExecutaResolveAposCancelarFalhar(empCod);
                }

                return await _repoSSO.ExecutaResolveAposCancelarFalhar(empCod);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpRenrorio ExecutaResolveAposCancelarFalhar: {empCod}. Erro: {ex.Message}", ex);
            }
        }
    }
}
