using System.Data.Odbc;
using APIUtils.Tenants.Interface;

namespace APIUtils.Database.Smart.Repository.Odbc;

/// <summary>
/// Conexão ODBC do tenant e a transação aberta do escopo, compartilhadas pelos repositórios ODBC.
/// O que não for confirmado por <see cref="Commit"/> é desfeito quando o escopo termina.
/// </summary>
public class TransactionContextOdbc(ITenantsService tenantsService) : IDisposable
{
    private OdbcConnection? _connection;
    private OdbcTransaction? _transaction;

    public OdbcCommand CreateCommand(string sql)
    {
        if (_connection == null)
        {
            var tenant = tenantsService.GetTenant() ?? throw new InvalidOperationException("Tenant não encontrado.");
            _connection = new OdbcConnection(tenant.ConnectionString);
            _connection.Open();
        }
        _transaction ??= _connection.BeginTransaction();
        return new OdbcCommand(sql, _connection, _transaction);
    }

    public Task Commit()
    {
        _transaction?.Commit();
        _transaction?.Dispose();
        _transaction = null;
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _transaction?.Dispose();
        _connection?.Dispose();
        GC.SuppressFinalize(this);
    }
}
