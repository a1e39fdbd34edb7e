/*
 * Looks up a Pai by its sigla on whichever repository the tenants service selects for that call,
 * ODBC or SQL Server/Oracle. The result is returned without a null check. Failures, including one
 * in the tenant check, become GalronixDbException with the original as inner exception.
 */
using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.DatabaseContext.Model;

using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Common.Exceptions;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class PaiRepository:IPaiRepository
{
    private IPaiSqlServerOracleRepository repoServerOracle;
    private IPaiOdbcRepository            repoOdbc;
    private ITenantsService              tenantsService;

    public PaiRepository(
        IPaiSqlServerOracleRepository repoServerOracle,
        IPaiOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<Pai> GetByKey(string sigla)
    {
        try
        {
            // The backend is chosen per call, never cached on this instance.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetByKey(sigla);
            }
            else
            {
                return await repoServerOracle.GetByKey(sigla);
            }
        }
        catch (Exception e)
        {
            // The message is built by concatenation, so a null sigla shows up as empty text, e.g.
            // "Erro Pai GetByKey: . Erro: x".
            throw new GalronixDbException("Erro Pai GetByKey: " + sigla + ". Erro: " + e.Message, e);
        }
    }
}
