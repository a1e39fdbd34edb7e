/*
 * Finds a PSV record by exact CPF match through the Entity Framework Core context.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

/// <summary>
/// Repository de PSV para SQL Server/Oracle.
/// </summary>
public class PsvSqlServerOracleRepository : IPsvSqlServerOracleRepository
{
    private NotasDbContext _db;

    #region "Construtor"
    public PsvSqlServerOracleRepository(NotasDbContext db)
    {
        this._db = db;
    }
    #endregion

    #region "Consultas"
    public async Task<Psv?> GetByCpf(string cpf)
    {
        // Every row with that CPF is fetched and the first in list order is returned, or null if
        // there is none; this code passes the CPF string unchanged, with no formatting removed.
        var psvs = await _db.Psvs.Where(p => p.PsvCpf == cpf).ToListAsync();
        return psvs.FirstOrDefault();
    }
    #endregion
}
