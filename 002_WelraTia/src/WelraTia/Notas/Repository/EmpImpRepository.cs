/*
 * Looks up a company's rate for a given tax and sector code in one of two ways: for the exact
 * sector, or through a variant that also considers a default sector. Each call goes to the ODBC or
 * _repoSSO backend as the tenant service decides. Backend failures become GalronixDbException,
 * with all three arguments in the message.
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
    public class EmpImpRepository : IEmpImpRepository
    {
        private IEmpImpSqlServerOracleRepository _repoSSO;
        private IEmpImpOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;
        public EmpImpRepository(
            IEmpImpSqlServerOracleRepository repoServerOracle,
            IEmpImpOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// The result is nullable and is passed through as is, so a null from the backend reaches
        /// the caller without being replaced by zero.
        /// </summary>
        public async Task<decimal?> GetAliquota(int codigoEmpresa, string imposto, string codigoSetor)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetAliquota(codigoEmpresa, imposto, codigoSetor);
                }

                return await _repoSSO.GetAliquota(codigoEmpresa, imposto, codigoSetor);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpImp GetAliquota: {codigoEmpresa}, {imposto}, {codigoSetor}. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Uses the same arguments and routing as GetAliquota; any fallback to a default sector
        /// happens inside the backend, not in this wrapper.
        /// </summary>
        public async Task<decimal?> GetAliquotaConsiderandoSetorDefault(int codigoEmpresa, string imposto, string codigoSetor)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetAliquotaConsiderandoSetorDefault(codigoEmpresa, imposto,
                        codigoSetor);
                }

                return await _repoSSO.GetAliquotaConsiderandoSetorDefault(codigoEmpresa, imposto, codigoSetor);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro EmpImp GetAliquotaConsiderandoSetorDefault: {codigoEmpresa}, {imposto}, {codigoSetor}. Erro: {ex.Message}", ex);
            }
        }
    }
}
