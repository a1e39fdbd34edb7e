/*
 * Maps the PAC table to an entity keyed by the single int PacReg, the same type that Nfl stores in
 * NflPacReg. Each string property is set through Truncate with the length its StringLength
 * declares. The two numeric columns are nullable decimals with zero scale, so they hold whole
 * numbers only. Unlike the NFL recipient fields, the address number here is numeric, not a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("PAC")]
[PrimaryKey("PacReg")]
public class Pac : ModelBase
{
    private string _pacProdRural;
    private string _pacInscEst;
    private string _pacFone;
    private string _pacNumCpf;
    private string _pacNome;
    private string _pacEnd;
    private string _pacComp;
    private string _pacCep;
    private string _pacCompExtra;
    private string _pacUf;
    private string _pacEmail;
    private string _pacInscMun;
    private string _pacCid;

    /// <summary>
    /// The sole key column, a non-nullable int, so an unassigned entity carries 0.
    /// </summary>
    [Column("PAC_REG")]
    public int PacReg
    {
        get;
        set;
    }

    [Column("PAC_PROD_RURAL")]
    [StringLength(1)]
    public string PacProdRural
    {
        get => _pacProdRural;
        set => _pacProdRural = Truncate(value, 1);
    }

    [Column("PAC_INSC_EST")]
    [StringLength(20)]
    public string PacInscEst
    {
        get => _pacInscEst;
        set => _pacInscEst = Truncate(value, 20);
    }

    [Column("PAC_FONE")]
    [StringLength(14)]
    public string PacFone
    {
        get => _pacFone;
        set => _pacFone = Truncate(value, 14);
    }

    /// <summary>
    /// Twelve characters are allowed here, while Nfl reserves 16 for its document column.
    /// </summary>
    [Column("PAC_NUMCPF")]
    [StringLength(12)]
    public string PacNumCpf
    {
        get => _pacNumCpf;
        set => _pacNumCpf = Truncate(value, 12);
    }

    [Column("PAC_NOME")]
    [StringLength(100)]
    public string PacNome
    {
        get => _pacNome;
        set => _pacNome = Truncate(value, 100);
    }

    [Column("PAC_END")]
    [StringLength(100)]
    public string PacEnd
    {
        get => _pacEnd;
        set => _pacEnd = Truncate(value, 100);
    }

    /// <summary>
    /// Precision(10, 0) stores whole numbers of up to 10 digits, so the largest value is
    /// 9999999999. The property is nullable, so an address without a number can be saved as NULL.
    /// </summary>
    [Column("PAC_END_NUM")]
    [Precision(10, 0)]
    public decimal? PacEndNum
    {
        get;
        set;
    }

    [Column("PAC_COMP")]
    [StringLength(40)]
    public string PacComp
    {
        get => _pacComp;
        set => _pacComp = Truncate(value, 40);
    }

    [Column("PAC_CEP")]
    [StringLength(9)]
    public string PacCep
    {
        get => _pacCep;
        set => _pacCep = Truncate(value, 9);
    }

    /// <summary>
    /// At 255, this is the longest string column in the class.
    /// </summary>
    [Column("PAC_COMP_EXTRA")]
    [StringLength(255)]
    public string PacCompExtra
    {
        get => _pacCompExtra;
        set => _pacCompExtra = Truncate(value, 255);
    }

    [Column("PAC_UF")]
    [StringLength(2)]
    public string PacUf
    {
        get => _pacUf;
        set => _pacUf = Truncate(value, 2);
    }

    [Column("PAC_EMAIL")]
    [StringLength(100)]
    public string PacEmail
    {
        get => _pacEmail;
        set => _pacEmail = Truncate(value, 100);
    }

    [Column("PAC_INSC_MUN")]
    [StringLength(20)]
    public string PacInscMun
    {
        get => _pacInscMun;
        set => _pacInscMun = Truncate(value, 20);
    }

    /// <summary>
    /// Precision(6, 0) limits this value to whole numbers up to 999999. A fraction such as 12.5
    /// does not fit a scale of zero.
    /// </summary>
    [Column("PAC_CDE_COD")]
    [Precision(6, 0)]
    public decimal? PacCdeCod
    {
        get;
        set;
    }

    /// <summary>
    /// PacCid allows 30 characters, fewer than the 50 that Nfl allows for its city column.
    /// </summary>
    [Column("PAC_CID")]
    [StringLength(30)]
    public string PacCid
    {
        get => _pacCid;
        set => _pacCid = Truncate(value, 30);
    }
}
