/*
 * Gives the tests direct access to the local PostgreSQL database through the ODBC driver, and
 * builds dependency-injection scopes that resolve the program's ODBC repositories against it.
 * Execute and Scalar each open their own connection, so seeded rows are visible to any scope at
 * once. NewScope wires a fixed ODBC tenant, one TransactionContextOdbc per scope, and every
 * concrete *OdbcRepository found in the program and utility assemblies.
 */
using System.Data.Odbc;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;

namespace WelraTia.Tests.Odbc;

/// <summary>
/// The local PostgreSQL database of scripts/hosts.sh, reached over ODBC as an ODBC tenant.
/// </summary>
public static class OdbcDatabase
{
    /// <summary>
    /// This one connection string is used by both the helpers and the tenant, so tests and
    /// repositories see the same database.
    /// </summary>
    public const string ConnectionString = "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=welra;Uid=welra;Pwd=welra;";

    /// <summary>
    /// Takes length - prefix.Length characters from a 32-character GUID in "N" format, so the key
    /// is exactly length long. For example, ("A", 10) gives "A" plus 9 upper-case hex characters. A
    /// length that needs more than 32 GUID characters throws.
    /// </summary>
    public static string UniqueKey(string prefix, int length) =>
        prefix + Guid.NewGuid().ToString("N")[..(length - prefix.Length)].ToUpperInvariant();

    /// <summary>
    /// Random ids from 1,000,000 up to int.MaxValue - 1, since Next excludes its upper bound.
    /// </summary>
    public static int UniqueId() => Random.Shared.Next(1_000_000, int.MaxValue);

    /// <summary>
    /// Runs outside any repository transaction, on a fresh connection that is disposed at the end
    /// of the call.
    /// </summary>
    public static void Execute(string sql)
    {
        using var connection = new OdbcConnection(ConnectionString);
        connection.Open();
        new OdbcCommand(sql, connection).ExecuteNonQuery();
    }

    public static object? Scalar(string sql)
    {
        using var connection = new OdbcConnection(ConnectionString);
        connection.Open();
        // Returns the first column of the first row: null if there is no row, and DBNull.Value if
        // the value is SQL NULL.
        return new OdbcCommand(sql, connection).ExecuteScalar();
    }

    /// <summary>A DI scope with the tenant, the ODBC transaction and every *OdbcRepository of the program.</summary>
    public static IServiceScope NewScope()
    {
        var services = new ServiceCollection();
        services.AddScoped<ITenantsService, OdbcTenant>();
        services.AddScoped<TransactionContextOdbc>();
        // Only concrete classes whose names end in "OdbcRepository" are registered.
        foreach (var type in typeof(WelraTia.Notas.Repository.Odbc.NflOdbcRepository).Assembly.GetTypes()
                     .Concat(typeof(ConnectionOdbcRepository).Assembly.GetTypes())
                     .Where(t => t.IsClass && !t.IsAbstract && t.Name.EndsWith("OdbcRepository")))
        {
            services.AddScoped(type);
            // Each class is also registered under those of its interfaces that end in
            // "OdbcRepository" or come from an APIUtils namespace, so tests can resolve it by its
            // interface.
            foreach (var contract in type.GetInterfaces().Where(i => i.Name.EndsWith("OdbcRepository") || i.Namespace!.StartsWith("APIUtils")))
                services.AddScoped(contract, type);
        }
        // Each call builds a new provider. A scope therefore has its own tenant and transaction
        // context, and disposing it without Commit drops its pending writes, as
        // CommittedWriteStaysAndUncommittedWriteIsRolledBack shows.
        return services.BuildServiceProvider().CreateScope();
    }

    /// <summary>
    /// Always reports ODBC with the local connection string, and ignores any headers it is given.
    /// </summary>
    private class OdbcTenant : ITenantsService
    {
        public Tenant GetTenant() => new() { DatabaseType = DatabaseType.Odbc, ConnectionString = ConnectionString };
        public bool IsOdbc() => true;
        public bool IsSqlServer() => false;
        public void LoadTenantByHeader(Dictionary<string, StringValues> headers) { }
    }
}
