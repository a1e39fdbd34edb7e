/*
 * Fronts the Nfl table for two storage backends: every read, write and commit asks the tenants
 * service whether the tenant uses ODBC, then delegates to the matching repository with the same
 * arguments. The single-record reads by key, id or integration id, and the protocolo search, turn
 * a missing result into NotFoundException and let it escape unwrapped. The remaining reads pass
 * nulls, false and values straight through. Every other failure becomes GalronixDbException with
 * the original as inner exception. Add, Update and Delete are synchronous, Commit is awaited, and
 * each of them picks its backend separately.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.Exceptions;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.DatabaseContext.DTO;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class NflRepository:INflRepository, IRepository<Nfl>
{
    private readonly INflSqlServerOracleRepository repoServerOracle;
    private readonly INflOdbcRepository            repoOdbc;
    private readonly ITenantsService              tenantsService;

    /// <summary>
    /// Both backends are required here; which one serves a request is decided only when a method
    /// runs, from the tenant.
    /// </summary>
    public NflRepository(
        INflSqlServerOracleRepository repoServerOracle,
        INflOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<string> GetStatusNotaById(string id)
    {
        try
        {
            // The call is awaited inside the try, so a faulted backend task is caught and wrapped;
            // returning the task unawaited would let the failure skip this handler.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetStatusNotaById(id);
            }
            else
            {
                
                    return await repoServerOracle.GetStatusNotaById(id);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetStatusNotaById: {id}. Erro: {e.Message}", e);
        }
    }

    /// <summary>
    /// The DTO from the backend is returned as is, with no null check, unlike GetByKey below.
    /// </summary>
    public async Task<DtoNotas> GetForNota(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetForNota(serie, numero);
            }
            else
            {
                
                    return await repoServerOracle.GetForNota(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetForNota: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    public async Task<Nfl> GetByKey(string serie, int numero)
    {
        try
        {
            Nfl nfl = null;
            if (tenantsService.IsOdbc())
            {
                nfl = await repoOdbc.GetByKey(serie, numero);
            }
            else
            {
                nfl = await repoServerOracle.GetByKey(serie, numero);
            }

            // A null from either backend is the only not-found signal. Example: GetByKey("A", 12)
            // with no row throws "Nfl não encontrada para série: A, número: 12".
            if (nfl == null)
            {
                throw new NotFoundException($"Nfl não encontrada para série: {serie}, número: {numero}");
            }
            return nfl;
        }
        catch (NotFoundException)
        {
            // This handler must stay ahead of the general one, otherwise the not-found case would
            // be wrapped as GalronixDbException and callers catching NotFoundException would miss
            // it; the bare throw keeps the original stack trace.
            throw;
        }
        catch (Exception e)
        {
            // Example: a backend failure with message "x" on ("A", 12) becomes "Erro Nfl GetByKey:
            // A, 12. Erro: x" with the original as InnerException.
            throw new GalronixDbException($"Erro Nfl GetByKey: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    public async Task<Nfl> GetById(string id)
    {
        try
        {
            Nfl nfl = null;
            if (tenantsService.IsOdbc())
            {
                nfl = await repoOdbc.GetById(id);
            }
            else
            {
                nfl = await repoServerOracle.GetById(id);
            }

            // Same rule as GetByKey: a null result is reported as NotFoundException carrying the
            // id, and that exception passes through unwrapped.
            if (nfl == null)
            {
                throw new NotFoundException($"Nfl não encontrada para ID: {id}");
            }
            return nfl;
        }
        catch (NotFoundException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetById: {id}. Erro: {e.Message}", e);
        }
    }

    /// <summary>
    /// A false answer is returned as is; only exceptions change the flow here.
    /// </summary>
    public async Task<bool> IsEmpresaEmissoraViaUpload(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.IsEmpresaEmissoraViaUpload(serie, numero);
            }
            else
            {
                
                    return await repoServerOracle.IsEmpresaEmissoraViaUpload(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl IsEmpresaEmissoraViaUpload: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    public async Task<DtoCancelamento> GetDadosCancelamento(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetDadosCancelamento(serie, numero);
            }
            else
            {
                
                    return await repoServerOracle.GetDadosCancelamento(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetCodigoCancelamentoFixo: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    /// <summary>
    /// The nullable result is passed through, so a missing emitter reaches the caller as null
    /// rather than as NotFoundException.
    /// </summary>
    public async Task<int?> GetEmpresaEmitenteByKey(string serie, int numero)
    {
        try
        {
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetEmpresaEmitenteByKey(serie, numero);
            }
            else
            {
                
                    return await repoServerOracle.GetEmpresaEmitenteByKey(serie, numero);
                
            }
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetEmpresaEmitenteByKey: {serie}, {numero}. Erro: {e.Message}", e);
        }
    }

    /// <summary>
    /// Returns before any Commit runs. Commit chooses its backend on its own call, so an Add and
    /// its Commit reach the same backend only while IsOdbc keeps giving the same answer between the
    /// two calls.
    /// </summary>
    public void Add(Nfl tabela)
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
        catch (Exception e)
        {
            throw new GalronixDbException("Erro Nfl Add. Erro: " + e.Message, e);
        }
    }

    public void Update(Nfl tabela)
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
        catch (Exception e)
        {
            throw new GalronixDbException("Erro Nfl Update. Erro: " + e.Message, e);
        }
    }

    public void Delete(Nfl tabela)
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
        catch (Exception e)
        {
            throw new GalronixDbException("Erro Nfl Delete. Erro: " + e.Message, e);
        }
    }

    /// <summary>
    /// Awaited inside the try, so a failing commit surfaces as GalronixDbException like the other
    /// operations.
    /// </summary>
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
        catch (Exception e)
        {
            throw new GalronixDbException("Erro Nfl Commit. Erro: " + e.Message, e);
        }
    }

    public async Task<Nfl> GetByIdIntegracao(string id)
    {
        try
        {
            Nfl nfl = null;
            if (tenantsService.IsOdbc())
            {
                nfl = await repoOdbc.GetByIdIntegracao(id);
            }
            else
            {
                nfl = await repoServerOracle.GetByIdIntegracao(id);
            }

            // The integration id lookup follows the same not-found rule as GetById.
            if (nfl == null)
            {
                throw new NotFoundException($"Nfl não encontrada para ID Integração: {id}");
            }
            return nfl;
        }
        catch (NotFoundException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetByIdIntegracao: {id}. Erro: {e.Message}", e);
        }
    }

    public async Task<List<Nfl>> GetByProtocolo(string protocolo)
    {
        try
        {
            // Both branches replace this empty list with the backend's result, so the check below
            // sees only what the backend returned.
            List<Nfl> nfls = new List<Nfl>();
            if (tenantsService.IsOdbc())
            {
                nfls = await repoOdbc.GetByProtocolo(protocolo);
            }
            else
            {
                nfls = await repoServerOracle.GetByProtocolo(protocolo);
            }

            // Both null and an empty list count as no match, so a normal return always holds at
            // least one Nfl.
            if (nfls == null || nfls.Count == 0)
            {
                throw new NotFoundException($"Nenhuma Nfl encontrada para protocolo: {protocolo}");
            }
            return nfls;
        }
        catch (NotFoundException)
        {
            // Rethrown untouched for the same reason as in GetByKey: the not-found case must not
            // be wrapped.
            throw;
        }
        catch (Exception e)
        {
            throw new GalronixDbException($"Erro Nfl GetByProtocolo: {protocolo}. Erro: {e.Message}", e);
        }
    }
}
