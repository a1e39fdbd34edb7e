/*
 * Picks a backend on every call by asking the tenants service whether the current tenant uses
 * ODBC, then hands the série and número unchanged to either the ODBC repository or the SQL
 * Server/Oracle repository. Whatever that backend returns, null included, goes straight back to
 * the caller. Any exception, from either backend or from the tenant check itself, is rethrown as
 * GalronixDbException. That exception carries the method name, the arguments and the original
 * message, and keeps the original as inner exception.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class MteRepository:IMteRepository
{
    private IMteSqlServerOracleRepository repoServerOracle;
    private IMteOdbcRepository           repoOdbc;
    private ITenantsService             tenantsService;

    /// <summary>
    /// Both backends must be supplied even though each call uses only one, because the choice is
    /// made per call, not here.
    /// </summary>
    public MteRepository(
        IMteSqlServerOracleRepository repoServerOracle,
        IMteOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<DtoMteTomador> GetForTomadorByNflOrNflMedico(string serie, int numero)
    {
        try
        {
            // The tenant check sits inside the try, so a failure while deciding the backend is
            // wrapped the same way as a query failure.
            if (tenantsService.IsOdbc())
            {
                // Awaiting inside the try is what lets a faulted task from the backend reach the
                // catch below.
                return await repoOdbc.GetForTomadorByNflOrNflMedico(serie, numero);
            }else
            {
                
                    return await repoServerOracle.GetForTomadorByNflOrNflMedico(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            // Example: serie "1", numero 40 failing with "timeout" gives "Erro Mte
            // GetForTomadorByNflOrNflMedico: 1, 40. Erro: timeout".
            throw new GalronixDbException($"Erro Mte GetForTomadorByNflOrNflMedico: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    public async Task<DtoMteTomador> GetForTomadorByNfl(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetForTomadorByNfl(serie, numero);
            }else
            {
                
                    return await repoServerOracle.GetForTomadorByNfl(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Mte GetForTomadorByNfl: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }
}
