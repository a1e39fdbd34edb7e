/*
 * Forwards four kinds of Cde lookup to one of two backends: by name, by name plus UF, by numeric
 * key, and a like-style search by name plus UF. It picks the ODBC repository whenever the tenant
 * service says so and _repoSSO otherwise. The wrapper adds no matching logic of its own:
 * GetByNomeUf and GetLikeByNomeUf pass the same arguments the same way, so any difference between
 * them lives in the backends. Every backend exception is rethrown as GalronixDbException with the
 * arguments in the message.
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
    public class CdeRepository : ICdeRepository
    {

        private ICdeSqlServerOracleRepository _repoSSO;
        private ICdeOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;

        public CdeRepository(
            ICdeSqlServerOracleRepository repoServerOracle,
            ICdeOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }
        /// <summary>
        /// A null nome is concatenated into the error text as empty, giving "Erro Cde GetByNome: .
        /// Erro: ...".
        /// </summary>
        public async Task<Cde> GetByNome(string nome)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetByNome(nome);
                }

                return await _repoSSO.GetByNome(nome);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Cde GetByNome: " + nome + ". Erro: " + ex.Message, ex);
            }

        }

        /// <summary>
        /// With nome "Campinas" and uf "SP", a failure reports "Erro Cde GetByNomeUf: Campinas, SP.
        /// Erro: ...".
        /// </summary>
        public async Task<Cde> GetByNomeUf(string nome, string uf)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetByNomeUf(nome, uf);
                }

                return await _repoSSO.GetByNomeUf(nome, uf);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Cde GetByNomeUf: {nome}, {uf}. Erro: {ex.Message}", ex);
            }

        }
		
        /// <summary>
        /// The key here is a decimal, unlike the int codes used by the other repositories, and it
        /// is passed to the backend without conversion.
        /// </summary>
        public async Task<Cde> GetByKey(decimal codigo)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetByKey(codigo);
                }

                return await _repoSSO.GetByKey(codigo);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Cde GetByKey: {codigo}. Erro: {ex.Message}", ex);
            }

        }
		
        /// <summary>
        /// Takes the same arguments as GetByNomeUf and differs from it only in which backend method
        /// is called.
        /// </summary>
        public async Task<Cde> GetLikeByNomeUf(string nome, string uf)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetLikeByNomeUf(nome, uf);
                }

                return await _repoSSO.GetLikeByNomeUf(nome, uf);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Cde GetLikeByNomeUf: {nome}, {uf}. Erro: {ex.Message}", ex);
            }

        }
    }
}
