/*
 * Adds a rate lookup for TABNBSALIQ on top of the generic write operations inherited from
 * RepositorySqlServerOracleNotas.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

/// <summary>
/// Repository de TABNBSALIQ para SQL Server/Oracle.
/// </summary>
public partial class TabNbsAliqSqlServerOracleRepository : RepositorySqlServerOracleNotas<TabNbsAliq>, ITabNbsAliqSqlServerOracleRepository
{
    /// <summary>
    /// Keeps its own reference for queries, since the base class's field is private; both refer to
    /// the context passed to the constructor.
    /// </summary>
    private NotasDbContext _db;

    public TabNbsAliqSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    #region "Consultas"
    public async Task<TabNbsAliq?> GetByFilter(int tabNbsId, int codigoEmpresa, string uf, DateTime dataEmissao)
    {
        // Both bounds are inclusive, so an emission exactly at TabNbsAliqInicio or TabNbsAliqFim
        // matches. The comparison uses the full DateTime, time of day included. When periods
        // overlap, the first row fetched wins.
        var tabNbsAliq = await _db.TabNbsAliqs.Where(t => t.TabNbsId        == tabNbsId &&
                                                         t.TabNbsEmpCod    == codigoEmpresa &&
                                                         t.TabNbsAliqUf    == uf &&
                                                         t.TabNbsAliqInicio <= dataEmissao &&
                                                         t.TabNbsAliqFim    >= dataEmissao).ToListAsync();

        return tabNbsAliq.FirstOrDefault();
    }
    #endregion
}
