namespace APIUtils.Database.Smart.Model;

/// <summary>
/// Linha da tabela INI do SMART: configuração por seção e chave.
/// </summary>
public class Ini
{
    public string IniSecao { get; set; } = "";
    public string IniChave { get; set; } = "";
    public string? IniValor { get; set; }
}
