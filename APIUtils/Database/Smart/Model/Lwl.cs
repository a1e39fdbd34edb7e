namespace APIUtils.Database.Smart.Model;

/// <summary>
/// Linha da tabela de log LWL do SMART: a tabela e a chave do registro logado, com a mensagem.
/// </summary>
public class Lwl
{
    public string? LwlTabela { get; set; }
    public string? LwlChave { get; set; }
    public string? LwlB2bPadrao { get; set; }
    public string? LwlUsrLogin { get; set; }
    public string? LwlMsg { get; set; }
}
