/*
 * Reads one configuration value for a company from the EmpCfgs table and falls back to a default
 * supplied by the caller.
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
    public class EmpCfgSqlServerOracleRepository : IEmpCfgSqlServerOracleRepository
    {
        private NotasDbContext db;

        public EmpCfgSqlServerOracleRepository(NotasDbContext db)
        {
            this.db = db;
        }      

        public async Task<string> GetValor(string configuracao, int empresa, string valor_default)
        {
            var results = await db.EmpCfgs.Where(empcfg => empcfg.EmpCfgDomCfgCod == configuracao && empcfg.EmpCfgEmpCod == empresa)
                                          .Select(empcfg => empcfg.EmpCfgValor)
                                          .ToListAsync();

            var result = results.FirstOrDefault();
            // A missing row and a stored null or empty string all fall back to valor_default. For
            // example, a row holding "" for company 3 yields the default, not the empty value.
            if (string.IsNullOrEmpty(result))
            {
                result = valor_default;
            }

            return result;
        }
    }
}
