/*
 * Reads PDC records through the Entity Framework Core NotasDbContext, matching the given value
 * against PdcPacReg.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

/// <summary>
/// Repository de PDC para SQL Server/Oracle.
/// </summary>
public class PdcSqlServerOracleRepository : IPdcSqlServerOracleRepository
{
    private NotasDbContext _db;

    #region "Construtor"
    public PdcSqlServerOracleRepository(NotasDbContext db)
    {
        _db = db;
    }
    #endregion

    #region "Consultas"
    public async Task<Pdc?> GetByKey(int paciente)
    {
        // All matching rows are loaded before the first is taken, with no ordering, so the
        // database decides which row wins among several; no match gives null.
        var pdc = await _db.Pdcs.Where(p => p.PdcPacReg == paciente).ToListAsync();

        return pdc.FirstOrDefault();
    }
    #endregion
}
