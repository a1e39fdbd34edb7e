/*
 * Picks the request's tenant by its Authorization token and caches it per instance once loaded.
 * GetTenant reads the token from the current HTTP request, while LoadTenantByHeader takes it from
 * message headers. Both resolve through FindByToken, which rereads the Tenants configuration list
 * on every call.
 */
using APIUtils.Settings;
using APIUtils.Tenants.Interface;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace APIUtils.Tenants;

public class TenantsService(IHttpContextAccessor httpContextAccessor) : ITenantsService
{
    /// <summary>Cabeçalho com o token de API (<c>Bearer &lt;token&gt;</c> ou só o token).</summary>
    public const string TokenHeader = "Authorization";

    private Tenant? _tenant;
    private bool _loaded;

    public static List<Tenant> Tenants => AppSettings.Configuration.GetSection("Tenants").Get<List<Tenant>>() ?? [];

    /// <summary>Tenant do token; sem token, o primeiro da lista; token desconhecido, nenhum.</summary>
    public static Tenant? FindByToken(string? token)
    {
        // Case-insensitive, so "bearer abc " becomes "abc".
        token = token?.Replace("Bearer ", "", StringComparison.OrdinalIgnoreCase).Trim();
        var tenants = Tenants;
        if (string.IsNullOrEmpty(token))
            return tenants.FirstOrDefault();
        // Tenants with an empty Token never match, so an unknown token gives null rather than the
        // first tenant.
        return tenants.FirstOrDefault(t => !string.IsNullOrEmpty(t.Token) && t.Token == token);
    }

    public Tenant? GetTenant()
    {
        if (!_loaded && httpContextAccessor.HttpContext != null)
        {
            _tenant = FindByToken(httpContextAccessor.HttpContext.Request.Headers[TokenHeader]);
            _loaded = true;
        }
        // Without an HTTP context and before any load, this returns the first tenant without
        // caching it.
        return _loaded ? _tenant : FindByToken(null);
    }

    public void LoadTenantByHeader(Dictionary<string, StringValues> headers)
    {
        // A missing header yields default StringValues, which selects the first tenant.
        var token = headers.FirstOrDefault(h => h.Key.Equals(TokenHeader, StringComparison.OrdinalIgnoreCase)).Value;
        _tenant = FindByToken(token);
        _loaded = true;
    }

    public bool IsOdbc() => GetTenant()?.DatabaseType == DatabaseType.Odbc;

    public bool IsSqlServer() => GetTenant()?.DatabaseType == DatabaseType.SqlServer;
}
