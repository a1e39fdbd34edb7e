/*
 * Reads one configuration value for a company through the ODBC or _repoSSO backend, chosen per
 * call from the tenant service. Any backend failure is rethrown as GalronixDbException.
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
    public class EmpCfgRepository : IEmpCfgRepository
    {
        private IEmpCfgSqlServerOracleRepository _repoSSO;
        private IEmpCfgOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;

        public EmpCfgRepository(
            IEmpCfgSqlServerOracleRepository repoServerOracle,
            IEmpCfgOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// valor_default is only forwarded here; whether it replaces a missing setting is decided
        /// by the backend. All three arguments go into the error message, so configuracao "X",
        /// empresa 3 and default "N" give "Erro EmpCfg GetValor: X, 3, N. Erro: ...".
        /// </summary>
        public async Task<String> GetValor(string configuracao, int empresa, string valor_default)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetValor(configuracao, empresa, valor_default);
                }

                return await _repoSSO.GetValor(configuracao, empresa, valor_default);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpCfg GetValor: {configuracao}, {empresa}, {valor_default}. Erro: {ex.Message}", ex);
            }
        }
    }
}
