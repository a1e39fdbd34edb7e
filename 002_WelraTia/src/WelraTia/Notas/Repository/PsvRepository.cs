/*
 * Finds a Psv by cpf on the ODBC or SQL Server/Oracle repository, whichever the tenants service
 * selects for that call. The result is returned as is, null included. Any failure is rethrown as
 * GalronixDbException with the original as inner exception.
 */
using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Common.Exceptions;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class PsvRepository:IPsvRepository
{
    private IPsvSqlServerOracleRepository repoServerOracle;
    private IPsvOdbcRepository            repoOdbc;
    private ITenantsService              tenantsService;

    public PsvRepository(
        IPsvSqlServerOracleRepository repoServerOracle,
        IPsvOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<Psv> GetByCpf(string cpf)
    {
        try
        {
            // Re-evaluated on every call, so the backend follows the tenant of the current
            // request.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetByCpf(cpf);
            }
            else
            {
                return await repoServerOracle.GetByCpf(cpf);
            }
        }
        catch (Exception e)
        {
            // The cpf value is copied into the message of every wrapped failure; a null cpf
            // appears as empty text.
            throw new GalronixDbException("Erro Psv GetByCpf: " + cpf + ". Erro: " + e.Message, e);
        }
    }
}
