/*
 * Fetches a DtoPacienteTomador for a paciente number from either the ODBC or the SQL Server/Oracle
 * repository, chosen per call by the tenants service. The DTO, null included, is returned
 * unchanged. Any exception, including one from the tenant check, becomes GalronixDbException
 * naming the paciente number.
 */
using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Common.Exceptions;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class PacRepository:IPacRepository
{
    private IPacSqlServerOracleRepository repoServerOracle;
    private IPacOdbcRepository            repoOdbc;
    private ITenantsService              tenantsService;

    public PacRepository(
        IPacSqlServerOracleRepository repoServerOracle,
        IPacOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<DtoPacienteTomador> GetPacienteTomador(int paciente)
    {
        try
        {
            // Awaited inside the try so asynchronous failures are wrapped as well.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetPacienteTomador(paciente);
            }
            else
            {
                
                    return await repoServerOracle.GetPacienteTomador(paciente);
                
            }
        }
        catch (Exception e)
        {
            // Example: paciente 15 failing with "x" gives "Erro Pac GetPacienteTomador: 15. Erro:
            // x".
            throw new GalronixDbException($"Erro Pac GetPacienteTomador: {paciente}. Erro: {e.Message}", e);
        }
    }
}
