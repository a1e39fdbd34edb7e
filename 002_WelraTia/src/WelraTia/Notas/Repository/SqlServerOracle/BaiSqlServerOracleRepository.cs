/*
 * Adds to the generic repository base a lookup of Bai rows by their integer code, using the same
 * context that the base receives.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Numerics;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle
{
    public class BaiSqlServerOracleRepository : RepositorySqlServerOracleNotas<Bai>, IBaiSqlServerOracleRepository
    {
        private NotasDbContext _db;

        public BaiSqlServerOracleRepository(NotasDbContext db) : base(db)
        {
            _db = db;
        }

        public async Task<Bai> GetByCodigo(int codigo)
        {
            // All matching rows are loaded and the first is returned. With no match the result is
            // null.
            var results = (await _db.Bais.Where(b => b.BaiCod == codigo).ToListAsync());
            return results.FirstOrDefault();
        }
    }
}
