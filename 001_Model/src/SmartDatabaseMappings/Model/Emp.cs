/*
 * Maps the EMP table as one wide entity keyed by an integer code. Every text column follows the
 * same pattern: a private backing field plus a property whose setter runs ModelBase.Truncate with
 * the same limit as its StringLength attribute, so a value that is too long is cut rather than
 * rejected on save. Numeric columns are plain auto-properties. The decimals carry Precision
 * attributes, and among the numeric columns only the key is non-nullable. Reads return exactly
 * what was last stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("EmpCod")]
[Table("EMP")]
public class Emp: ModelBase
{
  
    /// <summary>
    /// A plain int with no Precision attribute; a new instance holds 0 until it is assigned.
    /// </summary>
    [Column("EMP_COD")]
    public int EmpCod { get; set; }
        private string _empNomeFantasia;
    [Column("EMP_NOME_FANTASIA"), StringLength(100)]
    public string EmpNomeFantasia
    {
        get => _empNomeFantasia;
        set => _empNomeFantasia = Truncate(value,100);
    }
        private string _empRazSoc;
    [Column("EMP_RAZ_SOC"), StringLength(100)]
    public string EmpRazSoc
    {
        get => _empRazSoc;
        set => _empRazSoc = Truncate(value,100);
    }
        /// <summary>
        /// The 16-character limit counts every character, including any separators the caller puts
        /// in the value.
        /// </summary>
        private string _empCgc;
    [Column("EMP_CGC"), StringLength(16)]
    public string EmpCgc
    {
        get => _empCgc;
        set => _empCgc = Truncate(value,16);
    }
        /// <summary>
        /// One-character column: a value such as "XY" is stored as "X", and null passes through
        /// unchanged.
        /// </summary>
        private string _empFisJur;
    [Column("EMP_FIS_JUR"), StringLength(1)]
    public string EmpFisJur
    {
        get => _empFisJur;
        set => _empFisJur = Truncate(value,1);
    }
        private string _empPgBanco;
    [Column("EMP_PG_BANCO"), StringLength(15)]
    public string EmpPgBanco
    {
        get => _empPgBanco;
        set => _empPgBanco = Truncate(value,15);
    }
        private string _empStatus;
    [Column("EMP_STATUS"), StringLength(1)]
    public string EmpStatus
    {
        get => _empStatus;
        set => _empStatus = Truncate(value,1);
    }
    /// <summary>
    /// A one-character status value that passes through EmpStatus's setter unchanged.
    /// </summary>
    public const string StatusAtivo = "A";
  
    /// <summary>
    /// Precision(13, 5) allows up to eight digits before the point and five after, e.g.
    /// 12345678.12345. Unlike the string setters, nothing in this class rounds or clamps a decimal
    /// before it is saved.
    /// </summary>
    [Column("EMP_ISS_PADRAO"), Precision(13, 5)]
    public decimal? EmpIssPadrao { get; set; }
  
    /// <summary>
    /// Precision(10, 2) allows up to eight integer digits and two decimals, e.g. 12345678.90. The
    /// four nullable decimals that follow use the same precision.
    /// </summary>
    [Column("EMP_INSS_PADRAO"), Precision(10, 2)]
    public decimal? EmpInssPadrao { get; set; }
  
    [Column("EMP_IRRF_PADRAO"), Precision(10, 2)]
    public decimal? EmpIrrfPadrao { get; set; }
  
    [Column("EMP_PIS_PADRAO"), Precision(10, 2)]
    public decimal? EmpPisPadrao { get; set; }
  
    [Column("EMP_COFINS_PADRAO"), Precision(10, 2)]
    public decimal? EmpCofinsPadrao { get; set; }
  
    [Column("EMP_CSSL_PADRAO"), Precision(10, 2)]
    public decimal? EmpCsslPadrao { get; set; }
        private string _empIssEscopo;
    [Column("EMP_ISS_ESCOPO"), StringLength(1)]
    public string EmpIssEscopo
    {
        get => _empIssEscopo;
        set => _empIssEscopo = Truncate(value,1);
    }
        private string _empEnd;
    [Column("EMP_END"), StringLength(40)]
    public string EmpEnd
    {
        get => _empEnd;
        set => _empEnd = Truncate(value,40);
    }
        /// <summary>
        /// Text, not a number, so any characters up to ten are accepted.
        /// </summary>
        private string _empEndNum;
    [Column("EMP_END_NUM"), StringLength(10)]
    public string EmpEndNum
    {
        get => _empEndNum;
        set => _empEndNum = Truncate(value,10);
    }
        private string _empEndComp;
    [Column("EMP_END_COMP"), StringLength(60)]
    public string EmpEndComp
    {
        get => _empEndComp;
        set => _empEndComp = Truncate(value,60);
    }
        private string _empEndBairro;
    [Column("EMP_END_BAIRRO"), StringLength(20)]
    public string EmpEndBairro
    {
        get => _empEndBairro;
        set => _empEndBairro = Truncate(value,20);
    }
        /// <summary>
        /// Nine characters: "12345-678" fits exactly, while "12345-6789" loses its last character.
        /// </summary>
        private string _empCep;
    [Column("EMP_CEP"), StringLength(9)]
    public string EmpCep
    {
        get => _empCep;
        set => _empCep = Truncate(value,9);
    }
        /// <summary>
        /// A value longer than 255 characters is stored cut off, and no error is raised.
        /// </summary>
        private string _empEmail;
    [Column("EMP_EMAIL"), StringLength(255)]
    public string EmpEmail
    {
        get => _empEmail;
        set => _empEmail = Truncate(value,255);
    }
        private string _empEndTpLog;
    [Column("EMP_END_TP_LOG"), StringLength(3)]
    public string EmpEndTpLog
    {
        get => _empEndTpLog;
        set => _empEndTpLog = Truncate(value,3);
    }
  
    /// <summary>
    /// Nullable decimal with Precision(6, 0), the same shape as Cde.CdeCod; no navigation property
    /// links the two.
    /// </summary>
    [Column("EMP_CDE_COD"), Precision(6, 0)]
    public decimal? EmpCdeCod { get; set; }
        private string _empComp;
    [Column("EMP_COMP"), StringLength(40)]
    public string EmpComp
    {
        get => _empComp;
        set => _empComp = Truncate(value,40);
    }
        private string _empFone;
    [Column("EMP_FONE"), StringLength(14)]
    public string EmpFone
    {
        get => _empFone;
        set => _empFone = Truncate(value,14);
    }
        private string _empNfeItemServico;
    [Column("EMP_NFE_ITEM_SERVICO"), StringLength(30)]
    public string EmpNfeItemServico
    {
        get => _empNfeItemServico;
        set => _empNfeItemServico = Truncate(value,30);
    }
        private string _empInscMun;
    [Column("EMP_INSC_MUN"), StringLength(20)]
    public string EmpInscMun
    {
        get => _empInscMun;
        set => _empInscMun = Truncate(value,20);
    }
        private string _empInscEst;
    [Column("EMP_INSC_EST"), StringLength(20)]
    public string EmpInscEst
    {
        get => _empInscEst;
        set => _empInscEst = Truncate(value,20);
    }
        private string _empOptanteSimples;
    [Column("EMP_OPTANTE_SIMPLES"), StringLength(1)]
    public string EmpOptanteSimples
    {
        get => _empOptanteSimples;
        set => _empOptanteSimples = Truncate(value,1);
    }
        private string _empIncentivadorCultural;
    [Column("EMP_INCENTIVADOR_CULTURAL"), StringLength(1)]
    public string EmpIncentivadorCultural
    {
        get => _empIncentivadorCultural;
        set => _empIncentivadorCultural = Truncate(value,1);
    }
        /// <summary>
        /// Independent of EmpEndComp: each has its own limit (60 versus 255), and setting one does
        /// not touch the other.
        /// </summary>
        private string _empEndComplemento;
    [Column("EMP_END_COMPLEMENTO"), StringLength(255)]
    public string EmpEndComplemento
    {
        get => _empEndComplemento;
        set => _empEndComplemento = Truncate(value,255);
    }
        /// <summary>
        /// Independent of EmpRazSoc: this column allows 255 characters against its 100, and neither
        /// setter writes to the other.
        /// </summary>
        private string _empRazSocExtendida;
    [Column("EMP_RAZ_SOC_EXTENDIDA"), StringLength(255)]
    public string EmpRazSocExtendida
    {
        get => _empRazSocExtendida;
        set => _empRazSocExtendida = Truncate(value,255);
    }
        /// <summary>
        /// Ten characters; an eleventh character and anything after it are dropped.
        /// </summary>
        private string _empCnae;
    [Column("EMP_CNAE"), StringLength(10)]
    public string EmpCnae
    {
        get => _empCnae;
        set => _empCnae = Truncate(value,10);
    }
        private string _empNfeCodTributacao;
    [Column("EMP_NFE_COD_TRIBUTACAO"), StringLength(30)]
    public string EmpNfeCodTributacao
    {
        get => _empNfeCodTributacao;
        set => _empNfeCodTributacao = Truncate(value,30);
    }
}
}
