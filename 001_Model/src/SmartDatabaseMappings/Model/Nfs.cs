using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("NFS")]
[PrimaryKey("NfsSerie", "NfsTipo", "NfsNumero")]
public class Nfs : ModelBase
{
    private string _NfsSerie;
    private string _NfsTipo;
    private string _NfsNflSerie;
    private string _NfsNflSerieMedico;

    [Column("NFS_SERIE")]
    [StringLength(1)]
    public string NfsSerie
    {
        get => _NfsSerie;
        set => _NfsSerie = Truncate(value, 1);
    }

    [Column("NFS_TIPO")]
    [StringLength(2)]
    public string NfsTipo
    {
        get => _NfsTipo;
        set => _NfsTipo = Truncate(value, 2);
    }

    [Column("NFS_NUMERO")]
    public int NfsNumero
    {
        get;
        set;
    }

    [Column("NFS_NFL_SERIE")]
    [StringLength(5)]
    public string NfsNflSerie
    {
        get => _NfsNflSerie;
        set => _NfsNflSerie = Truncate(value, 5);
    }

    [Column("NFS_NFL_NUM")]
    public int? NfsNflNum
    {
        get;
        set;
    }

    [Column("NFS_NFL_SERIE_MEDICO")]
    [StringLength(5)]
    public string NfsNflSerieMedico
    {
        get => _NfsNflSerieMedico;
        set => _NfsNflSerieMedico = Truncate(value, 5);
    }

    [Column("NFS_NFL_NUM_MEDICO")]
    public int? NfsNflNumMedico
    {
        get;
        set;
    }
}
