/*
 * Maps the MTE table, keyed jointly by MteSerie and MteSeq, to an EF Core entity. Each string
 * column has a private backing field. The setter runs ModelBase.Normalize with the same length as
 * the property's StringLength, and the getter trims the field. None of these getters supplies a
 * default. A string property therefore reads null until first assigned, and afterwards, even after
 * null is assigned, it holds a trimmed string that may be empty. Numeric columns are plain
 * auto-properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model;

[Table( "MTE" )]
[PrimaryKey("MteSerie", "MteSeq")]
public class Mte : ModelBase
{
    [Column("MTE_SERIE")]
    public int MteSerie {get; set;}
    [Column("MTE_SEQ")]
    public int MteSeq {get; set;}
    
    private string? _mteIndPacResp;
    [Column("MTE_IND_PAC_RESP")]
    [StringLength(1)]
    public string? MteIndPacResp {
        get => _mteIndPacResp?.Trim();
        set => _mteIndPacResp = Normalize(value, 1);
    }
    private string? _mteFisJur;
    [Column("MTE_FIS_JUR")]
    [StringLength(1)]
    public string? MteFisJur {
        get => _mteFisJur?.Trim();
        set => _mteFisJur = Normalize(value, 1);
    }
    private string? _mteNfsSerie;
    [Column("MTE_NFS_SERIE")]
    [StringLength(1)]
    public string? MteNfsSerie {
        get => _mteNfsSerie?.Trim();
        set => _mteNfsSerie = Normalize(value, 1);
    }
    private string? _mteNfsTipo;
    [Column("MTE_NFS_TIPO")]
    [StringLength(2)]
    public string? MteNfsTipo {
        get => _mteNfsTipo?.Trim();
        set => _mteNfsTipo = Normalize(value, 2);
    }
    [Column("MTE_NFS_NUMERO")]
    public int? MteNfsNumero {get; set;}
    /// <summary>
    /// The value is cut to 12 characters before trimming, so a 14-character formatted input keeps
    /// only its first 12 characters.
    /// </summary>
    private string? _mteNumCpf;
    [Column("MTE_NUM_CPF")]
    [StringLength(12)]
    public string? MteNumCpf {
        get => _mteNumCpf?.Trim();
        set => _mteNumCpf = Normalize(value, 12);
    }
    private string? _mteNumCgc;
    [Column("MTE_NUM_CGC")]
    [StringLength(16)]
    public string? MteNumCgc {
        get => _mteNumCgc?.Trim();
        set => _mteNumCgc = Normalize(value, 16);
    }
    /// <summary>
    /// Names longer than 70 characters keep their first 70, minus any space that ends up at the
    /// edge of the cut.
    /// </summary>
    private string? _mteRespNome;
    [Column("MTE_RESP_NOME")]
    [StringLength(70)]
    public string? MteRespNome {
        get => _mteRespNome?.Trim();
        set => _mteRespNome = Normalize(value, 70);
    }
    private string? _mteRespEnder;
    [Column("MTE_RESP_ENDER")]
    [StringLength(100)]
    public string? MteRespEnder {
        get => _mteRespEnder?.Trim();
        set => _mteRespEnder = Normalize(value, 100);
    }
    /// <summary>
    /// Precision(18,0) stores whole numbers only, up to 18 digits.
    /// </summary>
    [Column("MTE_RESP_END_NUM")]
    [Precision(18,0)]
    public decimal? MteRespEndNum {get; set;}
    private string? _mteRespBairro;
    [Column("MTE_RESP_BAIRRO")]
    [StringLength(100)]
    public string? MteRespBairro {
        get => _mteRespBairro?.Trim();
        set => _mteRespBairro = Normalize(value, 100);
    }
    private string? _mteRespCep;
    [Column("MTE_RESP_CEP")]
    [StringLength(9)]
    public string? MteRespCep {
        get => _mteRespCep?.Trim();
        set => _mteRespCep = Normalize(value, 9);
    }
    /// <summary>
    /// Precision(8,0) allows whole numbers of up to 8 digits.
    /// </summary>
    [Column("MTE_CDE_COD")]
    [Precision(8,0)]
    public decimal? MteCdeCod {get; set;}
    private string? _mteRespEmail;
    [Column("MTE_RESP_EMAIL")]
    [StringLength(100)]
    public string? MteRespEmail {
        get => _mteRespEmail?.Trim();
        set => _mteRespEmail = Normalize(value, 100);
    }
    private string? _mteInscMun;
    [Column("MTE_INSC_MUN")]
    [StringLength(30)]
    public string? MteInscMun {
        get => _mteInscMun?.Trim();
        set => _mteInscMun = Normalize(value, 30);
    }
    private string? _mteInscEst;
    [Column("MTE_INSC_EST")]
    [StringLength(20)]
    public string? MteInscEst {
        get => _mteInscEst?.Trim();
        set => _mteInscEst = Normalize(value, 20);
    }
    [Column("MTE_RESP_PAC_REG")]
    public int? MteRespPacReg {get; set;}
    private string? _mteRespFone;
    [Column("MTE_RESP_FONE")]
    [StringLength(14)]
    public string? MteRespFone {
        get => _mteRespFone?.Trim();
        set => _mteRespFone = Normalize(value, 14);
    }
    /// <summary>
    /// Unlike MteRespPacReg, this column is a non-nullable int, so an instance that never sets it
    /// carries 0.
    /// </summary>
    [Column("MTE_PAC_REG")]
    public int MtePacReg {get; set;}
}
