namespace APIUtils.Tenants;

public enum DatabaseType
{
    Odbc,
    SqlServer,
    Oracle
}

/// <summary>
/// Uma entrada da lista <c>Tenants</c> do appsettings.json: o token de API que a seleciona e o banco do cliente.
/// </summary>
public class Tenant
{
    public string Name { get; set; } = "";
    public string Token { get; set; } = "";
    public DatabaseType DatabaseType { get; set; }
    public string ConnectionString { get; set; } = "";
}
