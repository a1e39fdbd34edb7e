/*
 * Maps the PAI table to an entity keyed by the four-character string PaiSigla, with two more
 * string columns. Each setter passes the value to Truncate with the same length its StringLength
 * attribute gives.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("PAI")]
[PrimaryKey("PaiSigla")]
public class Pai : ModelBase
{
    private string _paiSigla;
    private string _paiCodigoBcc;
    private string _paiNome;

    /// <summary>
    /// The key is a string, so two codes that differ only in case or trailing spaces may or may not
    /// be treated as distinct, depending on the database collation.
    /// </summary>
    [Column("PAI_SIGLA")]
    [StringLength(4)]
    public string PaiSigla
    {
        get => _paiSigla;
        set => _paiSigla = Truncate(value, 4);
    }

    [Column("PAI_CODIGO_BCC")]
    [StringLength(5)]
    public string PaiCodigoBcc
    {
        get => _paiCodigoBcc;
        set => _paiCodigoBcc = Truncate(value, 5);
    }

    [Column("PAI_NOME")]
    [StringLength(25)]
    public string PaiNome
    {
        get => _paiNome;
        set => _paiNome = Truncate(value, 25);
    }
}
