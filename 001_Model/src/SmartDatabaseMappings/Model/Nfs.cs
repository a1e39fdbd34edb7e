/*
 * Maps the NFS table to an entity with a three-part key of NfsSerie, NfsTipo and NfsNumero. Two
 * nullable pairs, NfsNflSerie with NfsNflNum and NfsNflSerieMedico with NfsNflNumMedico, have the
 * same types and series length as the key of Nfl. Each string setter passes its value to Truncate
 * with the length its StringLength declares.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("NFS")]
[PrimaryKey("NfsSerie", "NfsTipo", "NfsNumero")]
public class Nfs : ModelBase
{
    private string _nfsSerie;
    private string _nfsTipo;
    private string _nfsNflSerie;
    private string _nfsNflSerieMedico;

    [Column("NFS_SERIE")]
    [StringLength(1)]
    public string NfsSerie
    {
        get => _nfsSerie;
        // NfsSerie takes a length of 1, unlike the five-character series columns of this class.
        set => _nfsSerie = Truncate(value, 1);
    }

    [Column("NFS_TIPO")]
    [StringLength(2)]
    public string NfsTipo
    {
        get => _nfsTipo;
        set => _nfsTipo = Truncate(value, 2);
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
        get => _nfsNflSerie;
        set => _nfsNflSerie = Truncate(value, 5);
    }

    /// <summary>
    /// Both number columns are int?, so either pair may be left NULL independently of the other.
    /// </summary>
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
        get => _nfsNflSerieMedico;
        set => _nfsNflSerieMedico = Truncate(value, 5);
    }

    [Column("NFS_NFL_NUM_MEDICO")]
    public int? NfsNflNumMedico
    {
        get;
        set;
    }
}
