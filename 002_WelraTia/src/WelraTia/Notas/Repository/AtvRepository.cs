/*
 * Resolves Atv lookups by sending each call to one of two injected backends: the ODBC repository
 * when the tenant service reports an ODBC tenant, and _repoSSO otherwise. The check runs on every
 * call rather than once in the constructor, so each call follows whatever the tenant service
 * answers at that moment. Any failure from either backend is rethrown as GalronixDbException,
 * which carries the key and the original message and keeps the original as its inner exception.
 */
using System;
using System.Threading.Tasks;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using APIUtils.Tenants.Interface;
using WelraTia.Notas.DatabaseContext.DTO;

namespace WelraTia.Notas.Repository
{
    public class AtvRepository : IAtvRepository
    {
        private IAtvSqlServerOracleRepository _repoSSO;
        private IAtvOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;
        public AtvRepository(
            IAtvSqlServerOracleRepository repoServerOracle,
            IAtvOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// With codigo "10" and a backend error "timeout", the caller sees "Erro Atv GetByKey: 10.
        /// Erro: timeout". A null codigo is concatenated as empty text.
        /// </summary>
        public async Task<Atv> GetByKey(string codigo)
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
                throw new GalronixDbException("Erro Atv GetByKey: " + codigo + ". Erro: " + ex.Message, ex);
            }
        }
                /// <summary>
                /// Both codigo and codigoCidade reach the chosen backend unchanged, but only codigo
                /// appears in the wrapped error message.
                /// </summary>
                public async Task<DtoAtividades> GetCodigosReforma(string codigo, int codigoCidade)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.GetCodigosReforma(codigo, codigoCidade);
                }

                return await _repoSSO.GetCodigosReforma(codigo, codigoCidade);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Atv GetCodigosReforma: " + codigo + ". Erro: " + ex.Message, ex);
            }
        }
    }
}
