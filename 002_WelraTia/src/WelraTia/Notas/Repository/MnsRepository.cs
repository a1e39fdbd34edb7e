/*
 * Lists, adds, updates and deletes Mns rows and commits them. Each operation is delegated to the
 * ODBC or _repoSSO backend that the tenant service picks at call time. The read and Commit are
 * awaited, while Add, Update and Delete are synchronous and return nothing. Every operation wraps
 * a backend exception in GalronixDbException; the write messages name only the operation and carry
 * no row data.
 */
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository
{
    public class MnsRepository : IMnsRepository
    {
        private IMnsSqlServerOracleRepository _repoSSO;
        private IMnsOdbcRepository _repoOdbc;
        private ITenantsService _tenantsService;

        public MnsRepository(
            IMnsSqlServerOracleRepository repoServerOracle,
            IMnsOdbcRepository repoOdbc,
            ITenantsService tenantsService)
        {
            _repoSSO = repoServerOracle;
            _repoOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        /// <summary>
        /// Returns the backend's list for the given serie and numero unchanged. With serie "A" and
        /// numero 15, a failure reads "Erro Mns FindByNfl: A, 15. Erro: ...".
        /// </summary>
        public async Task<List<Mns>> FindByNfl(string serie, int numero)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    return await _repoOdbc.FindByNfl(serie, numero);
                }

                return await _repoSSO.FindByNfl(serie, numero);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro Mns FindByNfl: {serie}, {numero}. Erro: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// An if/else replaces the early return used by the async reads because there is no value
        /// to return; exactly one backend receives the row.
        /// </summary>
        public void Add(Mns tabela)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    _repoOdbc.Add(tabela);
                }
                else
                {
                    _repoSSO.Add(tabela);
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Mns Add. Erro: " + ex.Message, ex);
            }

        }

        public void Update(Mns tabela)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    _repoOdbc.Update(tabela);
                }
                else
                {
                    _repoSSO.Update(tabela);
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Mns Update. Erro: " + ex.Message, ex);
            }

        }

        public void Delete(Mns tabela)
        {
            try
            {

                if (_tenantsService.IsOdbc())
                {
                    _repoOdbc.Delete(tabela);
                }
                else
                {
                    _repoSSO.Delete(tabela);
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Mns Delete. Erro: " + ex.Message, ex);
            }

        }


        /// <summary>
        /// Commit is routed by the same IsOdbc check as Add, Update and Delete, so it reaches the
        /// backend those calls used only while the tenant service keeps giving the same answer. The
        /// await sits inside the try, so a failing commit is wrapped too, as "Erro Mns Commit.
        /// Erro: ...".
        /// </summary>
        public async Task Commit()
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    await _repoOdbc.Commit();
                }
                else
                {
                    await _repoSSO.Commit();
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException("Erro Mns Commit. Erro: " + ex.Message, ex);
            }
        }

    }


}
