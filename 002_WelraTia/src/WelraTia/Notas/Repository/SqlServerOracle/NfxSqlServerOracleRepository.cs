/*
 * Fetches one Nfx row for a serie and number by matching NfxNflSerie and NfxNflNum, alongside the
 * generic base repository's operations.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class NfxSqlServerOracleRepository : RepositorySqlServerOracleNotas<Nfx>, INfxRepository, INfxSqlServerOracleRepository
{
    private NotasDbContext _db;

    public NfxSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// All matching rows are loaded and the first is taken. With none the result is null, and with
    /// several no ordering decides which one.
    /// </summary>
    public async Task<Nfx> FindByKey(string serie, int numero)
    {
        var nfx = await _db.Nfxs
            .Where(nfx => nfx.NfxNflSerie == serie && nfx.NfxNflNum == numero)
            .ToListAsync();
        return nfx.FirstOrDefault();
    }

}
