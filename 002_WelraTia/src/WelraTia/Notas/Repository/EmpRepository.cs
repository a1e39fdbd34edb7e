/*
 * Groups company reads behind one interface: by company code for the DTO, address complement,
 * CNPJ, rate set and CNAE, and by CNPJ and city for the trade-name lookup. Every call goes to the
 * ODBC backend when the tenant service reports ODBC and to _repoSSO otherwise. The check is
 * repeated on each call, so no backend choice is kept in the instance. The methods share nothing
 * beyond the three injected fields. Each one wraps backend failures in GalronixDbException and
 * keeps the original as the inner exception.
 */
using System;
using System.Threading.Tasks;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository
{
    public class EmpRepository : IEmpRepository
    {
        /// <summary>
        /// Set once in the constructor. Every method reads one of the two backends and uses the
        /// tenant service to choose between them.
        /// </summary>
        private IEmpSqlServerOracleRepository _repoSSO;
        private IEmpOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;
        public EmpRepository(
            IEmpSqlServerOracleRepository repoServerOracle,
            IEmpOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// The DtoEmpTomador built by the backend, including a null, reaches the caller untouched.
        /// </summary>
        public async Task<DtoEmpTomador> GetByKey(int codigoEmpresa)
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
                throw new GalronixDbException($"Erro Emp GetByKey: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }

        }
        public async Task<string> GetEnderecoComplemento(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetEnderecoComplemento(codigoEmpresa);
                }

                return await _repoSSO.GetEnderecoComplemento(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Emp GetEnderecoComplemento: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }

        }
        /// <summary>
        /// This is the only method keyed by CNPJ and city instead of company code. A null cidade
        /// interpolates as empty, so a failure for cnpj "123" with no city reads "Erro Emp
        /// GetNomeFantasiaByCnpjAndCidade: 123, . Erro: ...".
        /// </summary>
        public async Task<string> GetNomeFantasiaByCnpjAndCidade(string cnpj, decimal? cidade)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetNomeFantasiaByCnpjAndCidade(cnpj, cidade);
                }

                return await _repoSSO.GetNomeFantasiaByCnpjAndCidade(cnpj, cidade);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Emp GetNomeFantasiaByCnpjAndCidade: {cnpj}, {cidade}. Erro: {ex.Message}", ex);
            }

        }

        /// <summary>
        /// Follows the same company-code routing as GetByKey but returns only the CNPJ string.
        /// </summary>
        public async Task<string> GetCnpjByKey(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetCnpjByKey(codigoEmpresa);
                }

                return await _repoSSO.GetCnpjByKey(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Emp GetCnpjByKey: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Returns one DtoAliquotas for the whole company, whereas EmpImpRepository looks up one
        /// tax and sector at a time.
        /// </summary>
        public async Task<DtoAliquotas> GetAliquotas(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetAliquotas(codigoEmpresa);
                }

                return await _repoSSO.GetAliquotas(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Emp GetAliquotas: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// A failure reads "Erro Emp GetCnae: &lt;code&gt;. Erro: ...", the pattern every method
        /// here follows with its own name and arguments.
        /// </summary>
        public async Task<string> GetCnae(int codigoEmpresa)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetCnae(codigoEmpresa);
                }

                return await _repoSSO.GetCnae(codigoEmpresa);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Emp GetCnae: {codigoEmpresa}. Erro: {ex.Message}", ex);
            }
        }

    }
}
