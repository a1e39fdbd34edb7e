namespace APIUtils.Database.Smart.Repository.Interface;

/// <summary>
/// Tabela CFG do SMART.
/// </summary>
public interface ICfgRepository
{
    /// <summary>Lê a tabela CFG do tenant: true quando o banco responde.</summary>
    Task<bool> Get();
}
