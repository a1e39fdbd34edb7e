using Microsoft.Extensions.Primitives;

namespace APIUtils.Tenants.Interface;

/// <summary>
/// Tenant (cliente) da requisição atual: escolhido pelo token de API da requisição HTTP
/// ou pelos cabeçalhos que acompanham uma mensagem da fila.
/// </summary>
public interface ITenantsService
{
    bool IsOdbc();
    bool IsSqlServer();
    void LoadTenantByHeader(Dictionary<string, StringValues> headers);
    Tenant? GetTenant();
}
