/*
 * Reads per-company settings from the EmpRenrorios set and turns two of its text flags into
 * booleans. Both methods filter by company code, load every matching row and use only the first,
 * so a company with no row reads as false.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class EmpRenrorioSqlServerOracleRepository : IEmpRenrorioSqlServerOracleRepository, IEmpRenrorioRepository
{
    private NotasDbContext _db;
    public EmpRenrorioSqlServerOracleRepository(NotasDbContext db)
    {
        _db = db;
    }

    public async Task<bool> IsEmpresaPadraoNacional(int empCod)
    {
        var query = await _db.EmpRenrorios
            .Where(e => e.EmpRenrorioEmpCod == empCod)
            .ToListAsync();
            
        var empRenrorio = query.FirstOrDefault();
        if (empRenrorio == null)
            return false;
            
        // A null column is read as "N", so only a stored "S" gives true.
        return (empRenrorio.EmpRenrorioNtNfseNacional ?? "N") == "S";
    }

    public async Task<bool> ExecutaResolveAposCancelarFalhar(int empCod)
    {
        var query = await _db.EmpRenrorios
            .Where(e => e.EmpRenrorioEmpCod == empCod)
            .Select(e => e.EmpRenrorioResolverCanc)
            .ToListAsync();
            
        // Only the projected column is loaded. A missing row and a null column both give null
        // here, and both end as false.
        var resolverCanc = query.FirstOrDefault();
        if (resolverCanc == null)
            return false;
            
        return (resolverCanc ?? "N") == "S";
    }
}
