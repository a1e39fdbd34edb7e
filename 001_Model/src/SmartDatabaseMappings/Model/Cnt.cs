namespace SmartDatabaseMappings.Model;

[System.ComponentModel.DataAnnotations.Schema.Table("CNT")]
[Microsoft.EntityFrameworkCore.PrimaryKeyAttribute("CntTipo", "CntSerie")]
public class Cnt
{
    [System.ComponentModel.DataAnnotations.Schema.Column("CNT_TIPO")]
    public string? CntTipo { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column("CNT_SERIE")]
    public short CntSerie { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column("CNT_NUM")]
    public int? CntNum { get; set; }
}
