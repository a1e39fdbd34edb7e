/*
 * Looks up company settings by company code, returning either the whole EmpNfpn row or an
 * operation code from TabIndOps reached through the row's operation id; each query yields the
 * first match or null.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class EmpNfPnSqlServerOracleRepository : IEmpNfPnSqlServerOracleRepository
{
    private NotasDbContext _db;

    public EmpNfPnSqlServerOracleRepository(NotasDbContext db)
    {
        _db = db;
    }

    public async Task<EmpNfpn> GetByKey(int codigoEmpresa)
    {
        // Brings all rows with this code into memory and then takes the first, so duplicate codes
        // don't throw and an unknown code returns null.
        List<EmpNfpn> query = await _db.EmpNfpns.Where(e => e.EmpNfpnCod == codigoEmpresa).ToListAsync();
        return query.FirstOrDefault();
    }

    public async Task<string> GetCodigoOperacao(int codigoEmpresa)
    {
        #pragma warning disable CS0618 // Tipo ou membro é obsoleto
        // This is an inner join, so a company whose operation id has no TabIndOps row gives null,
        // the same as an unknown company.
        var result = await _db.EmpNfpns
        .Join(_db.TabIndOps,
            emp_nfpn => emp_nfpn.EmpNfpnUniTabIndOpId,
            tabindop => tabindop.TabIndOpId,
            (emp_nfpn, tabindop) => new { emp_nfpn, tabindop })
        
        .Where(h => h.emp_nfpn.EmpNfpnCod == codigoEmpresa)
        
        .Select(h => h.tabindop.TabIndOpCodigo)

        .ToListAsync();
        #pragma warning restore CS0618 // Tipo ou membro é obsoleto

        return result.FirstOrDefault();
    }
}
