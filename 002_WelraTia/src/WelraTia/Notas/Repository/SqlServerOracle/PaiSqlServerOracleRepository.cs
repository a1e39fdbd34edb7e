/*
 * Looks up a Pai row by its PaiSigla through the shared context, alongside the generic operations
 * of its base repository.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class PaiSqlServerOracleRepository : RepositorySqlServerOracleNotas<Pai>, IPaiRepository, IPaiSqlServerOracleRepository
{
    private NotasDbContext _db;

    public PaiSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// Gives null when no row has this sigla, and otherwise the first row loaded.
    /// </summary>
    public async Task<Pai> GetByKey(string sigla)
    {
        var pais = await _db.Pais
            .Where(p => p.PaiSigla == sigla)
            .ToListAsync();
        return pais.FirstOrDefault();
    }
}
