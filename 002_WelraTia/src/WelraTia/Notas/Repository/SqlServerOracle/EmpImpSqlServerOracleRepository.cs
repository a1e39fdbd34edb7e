/*
 * Reads a company's tax rate for a tax code and a sector, using only rows whose scope is "R". One
 * lookup uses the exact sector only; the other falls back to sector "999".
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Numerics;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle
{
    public class EmpImpSqlServerOracleRepository : IEmpImpSqlServerOracleRepository
    {
        private NotasDbContext db;

        public EmpImpSqlServerOracleRepository(NotasDbContext db)
        {
            this.db = db;
        }

        public async Task<decimal?> GetAliquota(int codigoEmpresa, string imposto, string codigoSetor)
        {
            var results = await db.EmpImps.Where(e => e.EmpIEmpCod == codigoEmpresa
                && e.EmpIEscopo == "R"
                && e.EmpICod == imposto
                && e.EmpIStrCodUnid == codigoSetor)
                .Select(e => e.EmpIAliquota)
                .ToListAsync();
            // With no matching row the result is null. A row whose rate is itself null gives the
            // same result.
            return results.FirstOrDefault();
        }

        public async Task<decimal?> GetAliquotaConsiderandoSetorDefault(int codigoEmpresa, string imposto, string codigoSetor)
        {
            var results = await db.EmpImps.Where(e => e.EmpIEmpCod == codigoEmpresa
                && e.EmpIEscopo == "R"
                && e.EmpICod == imposto
                && (e.EmpIStrCodUnid == "999" || e.EmpIStrCodUnid == codigoSetor))
                .OrderBy(e => e.EmpIStrCodUnid == "999")
                .Select(e => e.EmpIAliquota)
                .ToListAsync();
            return results.FirstOrDefault();
        }
    }
}
