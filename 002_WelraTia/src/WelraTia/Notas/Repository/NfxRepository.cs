/*
 * Dispatches Nfx reads and writes to the ODBC or SQL Server/Oracle repository according to the
 * tenants service, which is asked again on every call. FindByKey returns the backend's result
 * unchanged, null included, so callers must handle a missing row themselves. Add, Update and
 * Delete are synchronous, while Commit is awaited and picks its backend separately. Commit
 * therefore reaches the same backend as earlier writes only while the tenant answer stays the
 * same. All failures come out as GalronixDbException, with the original as inner exception.
 */
using System;
using Microsoft.EntityFrameworkCore;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class NfxRepository:INfxRepository, IRepository<Nfx>
{
    private readonly INfxSqlServerOracleRepository repoServerOracle;
    private readonly INfxOdbcRepository            repoOdbc;
    private readonly ITenantsService              tenantsService;

    /// <summary>
    /// Both backends must be supplied; each method decides at call time which one to use.
    /// </summary>
    public NfxRepository(
        INfxSqlServerOracleRepository repoServerOracle,
        INfxOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    /// <summary>
    /// No NotFoundException is raised here: a missing key yields whatever the backend returns.
    /// </summary>
    public async Task<Nfx> FindByKey(string serie, int numero)
    {
        try
        {
            // Awaiting within the try keeps asynchronous failures inside the wrapping catch.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.FindByKey(serie,numero);
            }
            else
            {
                
                    return await repoServerOracle.FindByKey(serie,numero);
                
            }
        }
        catch(Exception e)
        {
            // Example: FindByKey("B", 7) failing with "x" throws "Erro Nfx FindByKey: B, 7. Erro:
            // x".
            throw new GalronixDbException($"Erro Nfx FindByKey: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    public void Add(Nfx tabela)
    {
        try
        {
            // The tenant check sits inside the try, so its failures are wrapped as database errors
            // too.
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
            throw new GalronixDbException("Erro Nfx Add. Erro: " + e.Message, e);
        }
    }

    public void Update(Nfx tabela)
    {
        try
        {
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
            throw new GalronixDbException("Erro Nfx Update. Erro: " + e.Message, e);
        }
    }

    public void Delete(Nfx tabela)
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
            throw new GalronixDbException("Erro Nfx Delete. Erro: " + e.Message, e);
        }
    }

    public async Task Commit()
    {
        try
        {
            // Commit goes to whichever backend the tenant check names now, not necessarily the one
            // earlier writes used.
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
            throw new GalronixDbException("Erro Nfx Commit. Erro: " + e.Message, e);
        }
    }
}
