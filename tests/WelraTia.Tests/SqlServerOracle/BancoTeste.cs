/*
 * Builds in-memory SQLite NotasDbContext instances seeded with given rows, plus a tenant service
 * stub whose database type tests can change while it runs, both shared by the repository tests.
 */
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;

namespace WelraTia.Tests.SqlServerOracle;

/// <summary>NotasDbContext sobre um SQLite em memória com as tabelas do modelo e as linhas dadas.</summary>
static class BancoTeste
{
    public const string Odbc = "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=welra;Uid=welra;Pwd=welra;";

    public static NotasDbContext Novo(params object[] linhas)
    {
        var db = new NotasDbContext(new DbContextOptionsBuilder<NotasDbContext>().UseSqlite("DataSource=:memory:").Options);
        // The in-memory SQLite database lives only while a connection is open, so this connection
        // stays open until the context is disposed.
        db.Database.OpenConnection();
        db.Database.EnsureCreated();
        db.AddRange(linhas);
        db.SaveChanges();
        // Clearing the tracker makes later queries read the seeded rows from SQLite rather than
        // reuse the instances just added.
        db.ChangeTracker.Clear();
        return db;
    }
}

class TenantsFake(DatabaseType tipo) : ITenantsService
{
    /// <summary>
    /// Every fake tenant points at the local PostgreSQL of Odbc, so ODBC repositories built from it
    /// need that server running.
    /// </summary>
    public Tenant Tenant { get; } = new() { DatabaseType = tipo, ConnectionString = BancoTeste.Odbc };
    public Tenant? GetTenant() => Tenant;
    public bool IsOdbc() => Tenant.DatabaseType == DatabaseType.Odbc;
    public bool IsSqlServer() => Tenant.DatabaseType == DatabaseType.SqlServer;
    public void LoadTenantByHeader(Dictionary<string, StringValues> headers) { }
}
