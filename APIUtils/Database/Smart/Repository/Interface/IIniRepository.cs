using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository.Interface;

/// <summary>
/// Tabela INI do SMART.
/// </summary>
public interface IIniRepository
{
    Task<Ini?> FindBySectionAndKey(string section, string key);
}
