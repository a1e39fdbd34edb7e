/*
 * Finds Nfs rows whose NfsNflSerie and NfsNflNum equal a given serie and number, adding this
 * lookup to the operations of its generic base repository.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class NfsSqlServerOracleRepository : RepositorySqlServerOracleNotas<Nfs>, INfsSqlServerOracleRepository, INfsRepository
{
    private NotasDbContext _db;

    public NfsSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// Returns all matches. No match gives an empty list, not null.
    /// </summary>
    public async Task<List<Nfs>> FindByNfl(string serie, int numero)
    {
        return await _db.Nfss.Where(nfs => nfs.NfsNflSerie == serie && nfs.NfsNflNum == numero).ToListAsync();
    }

}
