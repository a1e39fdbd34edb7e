/*
 * Reads a Pdc by paciente number from the ODBC or SQL Server/Oracle repository, picked per call by
 * the tenants service. A null from the backend is handed back unchanged. Every exception is
 * rethrown as GalronixDbException carrying the paciente number and the original message.
 */
using System;
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Common.Exceptions;
using APIUtils.Tenants.Interface;

namespace WelraTia.Notas.Repository;

public class PdcRepository:IPdcRepository
{
    private IPdcSqlServerOracleRepository repoServerOracle;
    private IPdcOdbcRepository            repoOdbc;
    private ITenantsService              tenantsService;

    public PdcRepository(
        IPdcSqlServerOracleRepository repoServerOracle,
        IPdcOdbcRepository           repoOdbc,
        ITenantsService             tenantsService)
    {
        this.repoServerOracle = repoServerOracle;
        this.repoOdbc = repoOdbc;
        this.tenantsService = tenantsService;
    }

    public async Task<Pdc> GetByKey(int paciente)
    {
        try
        {
            // The tenant check and the awaited call both sit inside the try, so either failing
            // ends in the wrapper below.
            if (tenantsService.IsOdbc())
            {
                return await repoOdbc.GetByKey(paciente);
            }
            else
            {
                
                    return await repoServerOracle.GetByKey(paciente);
                
            }
        }
        catch(Exception e)
        {
            // Example: paciente 42 failing with "x" gives "Erro Pdc GetByKey: 42. Erro: x".
            throw new GalronixDbException($"Erro Pdc GetByKey: {paciente}. Erro: {e.Message}", e);
        }
    }
}
