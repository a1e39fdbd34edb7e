/*
 * Checks that repository facades choose the ODBC or the EF repository from the tenant's database
 * type at each call, that the INI facade reads through the tenant's EF context for SQL Server
 * tenants, and that TenantDbContextOptions picks the EF provider by database type. The first test
 * needs the local PostgreSQL behind BancoTeste.Odbc.
 */
using APIUtils.Database.Smart.Repository;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository;
using WelraTia.Notas.Repository.Odbc;
using WelraTia.Notas.Repository.SqlServerOracle;
using Xunit;

namespace WelraTia.Tests.SqlServerOracle;

public class FacadeTests
{
    [Fact]
    public async Task TipoDoTenantEscolheORepositorioODBCOuOEF()
    {
        var tenants = new TenantsFake(DatabaseType.Odbc);
        // A linha do PostgreSQL fica na transação do escopo, que nunca é confirmada.
        using var ctx = new TransactionContextOdbc(tenants);
        // Same key as the EF row but a different name, so the returned PaiNome shows which
        // repository answered; the row is never committed.
        ctx.CreateCommand("INSERT INTO PAI (PAI_SIGLA, PAI_NOME) VALUES ('ZQEF', 'PELO ODBC')").ExecuteNonQuery();
        using var db = BancoTeste.Novo(new Pai { PaiSigla = "ZQEF", PaiNome = "PELO EF" });
        var repo = new PaiRepository(new PaiSqlServerOracleRepository(db), new PaiOdbcRepository(ctx), tenants);

        Assert.Equal("PELO ODBC", (await repo.GetByKey("ZQEF")).PaiNome);
        // The same tenant object is changed in place with no new facade, so the choice of
        // repository must happen on each call.
        tenants.Tenant.DatabaseType = DatabaseType.Oracle;
        Assert.Equal("PELO EF", (await repo.GetByKey("ZQEF")).PaiNome);
    }

    [Fact]
    public async Task IniDeTenantSQLServerOracleLidaPelaConexaoEFDoTenant()
    {
        var tenants = new TenantsFake(DatabaseType.SqlServer);
        using var db = new TenantDbContext(new DbContextOptionsBuilder<TenantDbContext>().UseSqlite("DataSource=:memory:").Options);
        db.Database.OpenConnection();
        // The INI table is created by raw SQL because TenantDbContext is not set up here with
        // EnsureCreated.
        db.Database.ExecuteSqlRaw("CREATE TABLE INI (INI_SECAO VARCHAR(30), INI_CHAVE VARCHAR(30), INI_VALOR VARCHAR(255))");
        db.Database.ExecuteSqlRaw("INSERT INTO INI VALUES ('CADGF', 'NTREFORMA', 'S'), ('CADGF', 'OUTRA', 'N')");
        // An ODBC repository is passed too, but the tenant is SQL Server, so the SQLite rows must
        // be the ones read.
        var repo = new IniRepository(tenants, new IniOdbcRepository(new TransactionContextOdbc(tenants)), db);

        Assert.Equal("S", (await repo.FindBySectionAndKey("CADGF", "NTREFORMA"))?.IniValor);
        // A key that is absent gives null rather than an exception.
        Assert.Null(await repo.FindBySectionAndKey("CADGF", "NAOEXISTE"));
    }

    [Theory]
    [InlineData(DatabaseType.SqlServer, "Microsoft.EntityFrameworkCore.SqlServer")]
    [InlineData(DatabaseType.Oracle, "Oracle.EntityFrameworkCore")]
    [InlineData(DatabaseType.Odbc, null)]
    public void ConexaoEFDoTenantConformeOTipoDeBanco(DatabaseType tipo, string? provedor)
    {
        var services = new ServiceCollection().AddSingleton<ITenantsService>(new TenantsFake(tipo)).BuildServiceProvider();
        var options = new DbContextOptionsBuilder<NotasDbContext>();

        TenantDbContextOptions.Configure(services, options);

        // An ODBC tenant leaves the options unconfigured; SQL Server and Oracle tenants each get
        // their own EF provider, checked by provider name.
        Assert.Equal(provedor != null, options.IsConfigured);
        if (provedor != null)
            Assert.Equal(provedor, new NotasDbContext(options.Options).Database.ProviderName);
    }
}
