/*
 * Looks up Mns rows whose MnsNflSerie and MnsNflNum match a given serie and number, using the
 * context it also passes to its generic base repository.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class MnsSqlServerOracleRepository : RepositorySqlServerOracleNotas<Mns>, IMnsRepository, IMnsSqlServerOracleRepository
{
    private NotasDbContext _db;

    public MnsSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// Returns every match, or an empty list when nothing matches.
    /// </summary>
    public async Task<List<Mns>> FindByNfl(string serie, int numero)
    {
        return await _db.Mnss.Where(mns => mns.MnsNflSerie == serie && mns.MnsNflNum == numero).ToListAsync();
    }
}
