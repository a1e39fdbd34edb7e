/*
 * Extends the generic repository base with four Cde lookups: by name, by name and state
 * abbreviation, by decimal code, and by a LIKE pattern on the name. Each one loads every matching
 * row and returns the first, or null when none match.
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
    public class CdeSqlServerOracleRepository : RepositorySqlServerOracleNotas<Cde>, ICdeSqlServerOracleRepository
    {
        private NotasDbContext _db;

        public CdeSqlServerOracleRepository(NotasDbContext db) : base(db)
        {
            _db = db;
        }

        public async Task<Cde> GetByNome(string nome)
        {
            var results = (await _db.Cdes.Where(c => c.CdeNome == nome).ToListAsync());
            return results.FirstOrDefault();
        }

        public async Task<Cde> GetByNomeUf(string nome, string uf)
        {
            var results = (await _db.Cdes.Where(c => c.CdeNome == nome && c.CdeUfeSigla == uf).ToListAsync());
            return results.FirstOrDefault();
        }

        public async Task<Cde> GetByKey(decimal codigo)
        {
            var results = (await _db.Cdes.Where(c => c.CdeCod == codigo).ToListAsync());
            return results.FirstOrDefault();
        }

        public async Task<Cde> GetLikeByNomeUf(string nome, string uf)
        {
            // nome goes straight into SQL LIKE, so the caller supplies any wildcards. Rows whose
            // CdeDelLogica is "S" are skipped, and only this lookup does that.
            var results = (await _db.Cdes.Where(c => EF.Functions.Like(c.CdeNome, nome) && c.CdeUfeSigla == uf && c.CdeDelLogica != "S").ToListAsync());
            return results.FirstOrDefault();
        }
    }
}
