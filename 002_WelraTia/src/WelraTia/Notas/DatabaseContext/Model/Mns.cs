/*
 * Maps the MNS table, keyed by MnsSerie and MnsNum together, to an EF Core entity; MnsNflSerie
 * passes through Normalize, capped at 5 characters and trimmed, and is never null once assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model;

[Table( "MNS" ), PrimaryKey("MnsSerie", "MnsNum")]
public class Mns: ModelBase
{
    [Column("MNS_SERIE")]
    public int MnsSerie {get; set;}
    [Column("MNS_NUM")]
    public int MnsNum {get; set;}
    private string? _mnsNflSerie;
    [Column("MNS_NFL_SERIE")]
    [StringLength(5)]
    public string? MnsNflSerie {
        get => _mnsNflSerie?.Trim();
        set => _mnsNflSerie = Normalize(value, 5)?.Trim();
    }
    [Column("MNS_NFL_NUM")]
    public int? MnsNflNum {get; set;}
}
