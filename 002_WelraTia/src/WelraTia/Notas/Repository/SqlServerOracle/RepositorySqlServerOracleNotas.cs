/*
 * Generic write repository over NotasDbContext. Add, Update and Delete only record changes in the
 * context's change tracker, and nothing reaches the database until Commit calls SaveChangesAsync.
 * Callers that share one context instance also commit each other's pending changes.
 */
using APIUtils.Database.Smart.Repository.Interface;
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;

namespace WelraTia.Notas.Repository.SqlServerOracle;

/// <summary>
/// Classe de operacoes do repositorio de SQL Server/Oracle.
/// </summary>
public class RepositorySqlServerOracleNotas<T> : IRepository<T> where T : class
{
    private NotasDbContext _db;

    #region "Construtor"
    public RepositorySqlServerOracleNotas(NotasDbContext db)
    {
        this._db = db;
    }
    #endregion

    #region "Operacoes DML"
    public void Add(T tabela)
    {
        _db.Add(tabela);
    }
    public void Update(T tabela)
    {
        _db.Update(tabela);
    }
    public void Delete(T tabela)
    {
        _db.Remove(tabela);
    }
    public async Task Commit()
    {
        await _db.SaveChangesAsync();
    }
    #endregion
}
