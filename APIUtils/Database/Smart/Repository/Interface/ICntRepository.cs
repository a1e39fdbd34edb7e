namespace APIUtils.Database.Smart.Repository.Interface;

/// <summary>
/// Contadores da tabela CNT do SMART (CNT_TIPO, CNT_SERIE, CNT_NUM).
/// </summary>
public interface ICntRepository
{
    /// <summary>Incrementa e devolve o próximo número do tipo e série; começa em 1 quando o contador não existe.</summary>
    Task<int> GenerateNext(string cntTipo, short cntSerie = 0);
}
