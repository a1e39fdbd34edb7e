namespace APIUtils.Settings;

/// <summary>
/// Configurações do tenant gravadas na tabela INI do SMART.
/// </summary>
public interface IIniService
{
    /// <summary>Valor de INI para a seção e a chave, ou <paramref name="defaultValue"/> quando não existe.</summary>
    Task<string> FindBySectionAndKey(string section, string key, string defaultValue);
}
