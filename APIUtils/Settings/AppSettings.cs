using Microsoft.Extensions.Configuration;

namespace APIUtils.Settings;

/// <summary>
/// Configurações da API: appsettings.json da pasta da aplicação e variáveis de ambiente
/// (<c>Secao__Chave</c>), ou a configuração do host quando carregada por <see cref="Load"/>.
/// </summary>
public static class AppSettings
{
    private static IConfiguration _configuration = new ConfigurationBuilder()
        .SetBasePath(AppContext.BaseDirectory)
        .AddJsonFile("appsettings.json", optional: true)
        .AddEnvironmentVariables()
        .Build();

    public static IConfiguration Configuration => _configuration;

    public static void Load(IConfiguration configuration) => _configuration = configuration;

    public static string GetString(string key) => _configuration[key] ?? "";

    public static string GetString(string section, string key) => GetString($"{section}:{key}");

    public static bool GetBool(string section, string key) => bool.TryParse(GetString(section, key), out var valor) && valor;

    public static int GetInt(string section, string key) => int.TryParse(GetString(section, key), out var valor) ? valor : 0;
}
