/*
 * Routes writes, the commit and a lookup of Nfs rows by Nfl série and número to either the ODBC
 * repository or the SQL Server/Oracle repository, asking the tenants service on each call. Add,
 * Update and Delete run synchronously and Commit is awaited. Because every call re-checks the
 * tenant, a change and its Commit go to the same backend only while that answer stays the same.
 * Every exception is wrapped in GalronixDbException naming the entity and operation, with the
 * original message and the original as inner exception.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class NfsRepository: INfsRepository, IRepository<Nfs>
{
    private readonly INfsSqlServerOracleRepository repoServerOracle;
    private readonly INfsOdbcRepository            repoOdbc;
    private readonly ITenantsService              tenantsService;

    /// <summary>
    /// Neither backend is selected here; both are held so each method can choose at call time.
    /// </summary>
    public NfsRepository(
        INfsSqlServerOracleRepository repoServerOracle,
        INfsOdbcRepository           repoOdbc,
        ITenantsService              tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public void Update(Nfs tabela)
    {
        try
        {
            // The tenant check is inside the try, so a failure in it is reported as
            // GalronixDbException too.
            if (tenantsService.IsOdbc())
            {
                repoOdbc.Update(tabela);
            }
            else
            {
                repoServerOracle.Update(tabela);
            }
        }
        catch(Exception e)
        {
            throw new GalronixDbException("Erro Nfs Update. Erro: " + e.Message, e);
        }
    }

    public async Task Commit()
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                await repoOdbc.Commit();
            }
            else
            {
                await repoServerOracle.Commit();
            }
        }
        catch(Exception e)
        {
            throw new GalronixDbException("Erro Nfs Commit. Erro: " + e.Message, e);
        }
    }

    public void Add(Nfs tabela)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                repoOdbc.Add(tabela);
            }
            else
            {
                repoServerOracle.Add(tabela);
            }
        }
        catch(Exception e)
        {
            throw new GalronixDbException("Erro Nfs Add. Erro: " + e.Message, e);
        }
    }

    public void Delete(Nfs tabela)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                repoOdbc.Delete(tabela);
            }
            else
            {
                repoServerOracle.Delete(tabela);
            }
        }
        catch(Exception e)
        {
            throw new GalronixDbException("Erro Nfs Delete. Erro: " + e.Message, e);
        }
    }

    /// <summary>
    /// The backend's list is returned unchanged: null or empty is not turned into an error here,
    /// unlike NflRepository.GetByProtocolo.
    /// </summary>
    public async Task<List<Nfs>> FindByNfl(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                // Awaited inside the try, so a faulted query is caught and wrapped rather than
                // escaping raw.
                return await repoOdbc.FindByNfl(serie, numero);
            }
            else
            {
                
                    return await repoServerOracle.FindByNfl(serie, numero);
                
            }
        }
        catch(Exception e)
        {
            // Example: ("C", 3) failing with "x" gives "Erro Nfs FindByNfl C, 3. Erro: x".
            throw new GalronixDbException($"Erro Nfs FindByNfl {serie}, {numero}. Erro: {e.Message}", e);
        }
    }
}
