namespace APIUtils.Database.Smart.Repository.Interface;

/// <summary>
/// Escrita em uma tabela: EF prepara as alterações até o <see cref="Commit"/>; ODBC executa na hora,
/// dentro da transação do escopo, e o <see cref="Commit"/> confirma a transação.
/// </summary>
public interface IRepository<T> where T : class
{
    void Add(T tabela);
    void Update(T tabela);
    void Delete(T tabela);
    Task Commit();
}
