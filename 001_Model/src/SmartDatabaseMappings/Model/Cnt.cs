/*
 * Maps rows of the CNT table for Entity Framework Core, each row identified by the pair CNT_TIPO
 * and CNT_SERIE.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("CNT")]
[PrimaryKey("CntTipo", "CntSerie")]
public class Cnt
{
    [Column("CNT_TIPO")]
    public string CntTipo { get; set; }

    [Column("CNT_SERIE")]
    public short CntSerie { get; set; }

    /// <summary>
    /// Nullable, so a row with no stored value here loads as null.
    /// </summary>
    [Column("CNT_NUM")]
    public int? CntNum { get; set; }
}
