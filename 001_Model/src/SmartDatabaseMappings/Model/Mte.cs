/*
 * Maps the MTE table with a composite integer key. The remaining columns are mostly text, each cut
 * to its declared length by its setter, plus a few nullable numbers. MtePacReg is the only non-key
 * value column that cannot be null. No method here checks or formats values beyond truncation, so
 * whatever fits the limits is stored as given.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
/// <summary>
/// The key is composite in this order: MteSerie, then MteSeq. Both are ints, so a new Mte has the
/// key (0, 0) until both are assigned.
/// </summary>
[PrimaryKey("MteSerie", "MteSeq")]
[Table("MTE")]
public class Mte: ModelBase
{
  
    [Column("MTE_SERIE")]
    public int MteSerie { get; set; }
  
    [Column("MTE_SEQ")]
    public int MteSeq { get; set; }
        /// <summary>
        /// Each one-character column in this class keeps only the first character of whatever is
        /// assigned.
        /// </summary>
        private string _mteIndPacResp;
    [Column("MTE_IND_PAC_RESP"), StringLength(1)]
    public string MteIndPacResp
    {
        get => _mteIndPacResp;
        set => _mteIndPacResp = Truncate(value,1);
    }
        private string _mteFisJur;
    [Column("MTE_FIS_JUR"), StringLength(1)]
    public string MteFisJur
    {
        get => _mteFisJur;
        set => _mteFisJur = Truncate(value,1);
    }
        private string _mteNfsSerie;
    [Column("MTE_NFS_SERIE"), StringLength(1)]
    public string MteNfsSerie
    {
        get => _mteNfsSerie;
        set => _mteNfsSerie = Truncate(value,1);
    }
        /// <summary>
        /// Two characters; "ABC" is stored as "AB".
        /// </summary>
        private string _mteNfsTipo;
    [Column("MTE_NFS_TIPO"), StringLength(2)]
    public string MteNfsTipo
    {
        get => _mteNfsTipo;
        set => _mteNfsTipo = Truncate(value,2);
    }
  
    /// <summary>
    /// A nullable int, so it stays null until set, unlike the key parts, which default to 0.
    /// </summary>
    [Column("MTE_NFS_NUMERO")]
    public int? MteNfsNumero { get; set; }
        /// <summary>
        /// MteNumCpf (12 characters) and MteNumCgc (16 characters) are separate columns with
        /// different limits, and setting one leaves the other unchanged.
        /// </summary>
        private string _mteNumCpf;
    [Column("MTE_NUM_CPF"), StringLength(12)]
    public string MteNumCpf
    {
        get => _mteNumCpf;
        set => _mteNumCpf = Truncate(value,12);
    }
        private string _mteNumCgc;
    [Column("MTE_NUM_CGC"), StringLength(16)]
    public string MteNumCgc
    {
        get => _mteNumCgc;
        set => _mteNumCgc = Truncate(value,16);
    }
        private string _mteRespNome;
    [Column("MTE_RESP_NOME"), StringLength(70)]
    public string MteRespNome
    {
        get => _mteRespNome;
        set => _mteRespNome = Truncate(value,70);
    }
        private string _mteRespEnder;
    [Column("MTE_RESP_ENDER"), StringLength(100)]
    public string MteRespEnder
    {
        get => _mteRespEnder;
        set => _mteRespEnder = Truncate(value,100);
    }
  
    /// <summary>
    /// Precision(18, 0) allows whole numbers only, up to 18 digits. This is a nullable decimal,
    /// unlike the text column EmpEndNum in Emp.
    /// </summary>
    [Column("MTE_RESP_END_NUM"), Precision(18, 0)]
    public decimal? MteRespEndNum { get; set; }
        private string _mteRespBairro;
    [Column("MTE_RESP_BAIRRO"), StringLength(100)]
    public string MteRespBairro
    {
        get => _mteRespBairro;
        set => _mteRespBairro = Truncate(value,100);
    }
        /// <summary>
        /// Nine characters, the same limit as EmpCep in Emp.
        /// </summary>
        private string _mteRespCep;
    [Column("MTE_RESP_CEP"), StringLength(9)]
    public string MteRespCep
    {
        get => _mteRespCep;
        set => _mteRespCep = Truncate(value,9);
    }
  
    /// <summary>
    /// Nullable, holding whole numbers of up to eight digits.
    /// </summary>
    [Column("MTE_CDE_COD"), Precision(8, 0)]
    public decimal? MteCdeCod { get; set; }
        private string _mteRespEmail;
    [Column("MTE_RESP_EMAIL"), StringLength(100)]
    public string MteRespEmail
    {
        get => _mteRespEmail;
        set => _mteRespEmail = Truncate(value,100);
    }
        private string _mteInscMun;
    [Column("MTE_INSC_MUN"), StringLength(30)]
    public string MteInscMun
    {
        get => _mteInscMun;
        set => _mteInscMun = Truncate(value,30);
    }
        private string _mteInscEst;
    [Column("MTE_INSC_EST"), StringLength(20)]
    public string MteInscEst
    {
        get => _mteInscEst;
        set => _mteInscEst = Truncate(value,20);
    }
  
    /// <summary>
    /// MteRespPacReg is nullable but MtePacReg below is not, so a new instance has MtePacReg 0 and
    /// MteRespPacReg null until they are assigned.
    /// </summary>
    [Column("MTE_RESP_PAC_REG")]
    public int? MteRespPacReg { get; set; }
        private string _mteRespFone;
    [Column("MTE_RESP_FONE"), StringLength(14)]
    public string MteRespFone
    {
        get => _mteRespFone;
        set => _mteRespFone = Truncate(value,14);
    }
  
    [Column("MTE_PAC_REG")]
    public int MtePacReg { get; set; }
}
}
