using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository.Interface;

/// <summary>
/// Tabela de log LWL do SMART.
/// </summary>
public interface ILwlRepository
{
    void Add(Lwl tabela);
    Task Commit();
}
