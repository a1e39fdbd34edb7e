/*
 * Maps one row of the NFL table to an Entity Framework Core entity whose key is the pair NflSerie
 * and NflNum. Every string property has a private backing field, and its setter passes the
 * incoming value to the inherited Truncate with the same length that its StringLength attribute
 * declares. All other properties are plain auto-properties. Nullable types such as int?, decimal?
 * and DateTime? map to columns that may hold NULL. Non-nullable ones always carry a value, which
 * is zero or default(DateTime) when never assigned. Each decimal column sets its own precision and
 * scale, so totals, individual taxes and the ISS value are stored in different formats.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

/// <summary>
/// [Table] and [PrimaryKey] bind the class to the NFL table with a two-part key. EF Core compares
/// both NflSerie and NflNum, so rows may share a series as long as their numbers differ.
/// </summary>
[Table("NFL")]
[PrimaryKey("NflSerie", "NflNum")]
public class Nfl : ModelBase
{
    /// <summary>
    /// Backing fields exist only for the string columns, because those setters need a body to call
    /// Truncate. The int, decimal and DateTime columns use auto-properties instead.
    /// </summary>
    private string _nflSerie;
    private string _nflRpsSerie;
    private string _nflStrEmissor;
    private string _nflNtId;
    private string _nflNtCancelamentoProtocolo;
    private string _nflRpsStatus;
    private string _nflRpsProtocolo;
    private string _nflRpsMensagem;
    private string _nflStatus;
    private string _nflTipo;
    private string _nflTomadorNome;
    private string _nflIndPacResp;
    private string _nflTomadorTipoDoc;
    private string _nflTomadorDoc;
    private string _nflTomadorInscMunic;
    private string _nflTomadorInscEst;
    private string _nflTomadorTelefone;
    private string _nflTomadorEmail;
    private string _nflTomadorEnd;
    private string _nflTomadorEndNum;
    private string _nflTomadorBairro;
    private string _nflTomadorEndCompl;
    private string _nflTomadorCep;
    private string _nflTomadorCidade;
    private string _nflTomadorUf;
    private string _nflImpPisRet;
    private string _nflImpCofinsRet;
    private string _nflImpCsslRet;
    private string _nflImpInssRet;
    private string _nflImpIrrfRet;
    private string _nflIssRet;
    private string _nflCtiItemServ;
    private string _nflCtiCodTrib;
    private string _nflAtvCod;
    private string _nflObs;
    private string _nflUsrLogin;
    private string _nflRpsReaproveitar;

    [Column("NFL_SERIE")]
    [StringLength(5)]
    public string NflSerie
    {
        get => _nflSerie;
        // The 5 passed to Truncate must stay equal to StringLength(5). If one is changed without
        // the other, the limit applied in the setter and the maximum length EF Core uses for the
        // column no longer agree. The same pairing holds for every string property below.
        set => _nflSerie = Truncate(value, 5);
    }

    /// <summary>
    /// As the second key part, NflNum is a non-nullable int, so a new entity whose number is never
    /// assigned carries 0 in its key.
    /// </summary>
    [Column("NFL_NUM")]
    public int NflNum
    {
        get;
        set;
    }

    [Column("NFL_RPS_SERIE")]
    [StringLength(5)]
    public string NflRpsSerie
    {
        get => _nflRpsSerie;
        set => _nflRpsSerie = Truncate(value, 5);
    }

    /// <summary>
    /// Unlike NflNum, this number is nullable, so a row can be saved without it.
    /// </summary>
    [Column("NFL_RPS_NUMERO")]
    public int? NflRpsNumero
    {
        get;
        set;
    }

    [Column("NFL_STR_EMISSOR")]
    [StringLength(3)]
    public string NflStrEmissor
    {
        get => _nflStrEmissor;
        set => _nflStrEmissor = Truncate(value, 3);
    }

    /// <summary>
    /// NflDtEmissao and NflDtVcto are non-nullable, so an unset value is saved as default(DateTime)
    /// rather than NULL. The DateTime? properties, NflRpsProtocoloDtHr and NflNtDataHoraEnvio, may
    /// be left empty instead.
    /// </summary>
    [Column("NFL_DT_EMISSAO")]
    public DateTime NflDtEmissao
    {
        get;
        set;
    }

    [Column("NFL_DT_VCTO")]
    public DateTime NflDtVcto
    {
        get;
        set;
    }

    [Column("NFL_NT_ID")]
    [StringLength(40)]
    public string NflNtId
    {
        get => _nflNtId;
        set => _nflNtId = Truncate(value, 40);
    }

    [Column("NFL_NT_CANCELAMENTO_PROTOCOLO")]
    [StringLength(50)]
    public string NflNtCancelamentoProtocolo
    {
        get => _nflNtCancelamentoProtocolo;
        set => _nflNtCancelamentoProtocolo = Truncate(value, 50);
    }

    /// <summary>
    /// Length-1 columns like this one, NflStatus, NflIndPacResp, NflRpsReaproveitar and the *Ret
    /// flags hold one-character codes. No property in this class limits which characters are
    /// accepted.
    /// </summary>
    [Column("NFL_RPS_STATUS")]
    [StringLength(1)]
    public string NflRpsStatus
    {
        get => _nflRpsStatus;
        set => _nflRpsStatus = Truncate(value, 1);
    }

    [Column("NFL_RPS_PROTOCOLO")]
    [StringLength(70)]
    public string NflRpsProtocolo
    {
        get => _nflRpsProtocolo;
        set => _nflRpsProtocolo = Truncate(value, 70);
    }

    [Column("NFL_RPS_PROTOCOLO_DTHR")]
    public DateTime? NflRpsProtocoloDtHr
    {
        get;
        set;
    }

    [Column("NFL_RPS_MENSAGEM")]
    [StringLength(400)]
    public string NflRpsMensagem
    {
        get => _nflRpsMensagem;
        set => _nflRpsMensagem = Truncate(value, 400);
    }

    /// <summary>
    /// NflEmpCod is non-nullable, so it is saved as 0 when not set.
    /// </summary>
    [Column("NFL_EMP_COD")]
    public int NflEmpCod
    {
        get;
        set;
    }

    [Column("NFL_STATUS")]
    [StringLength(1)]
    public string NflStatus
    {
        get => _nflStatus;
        set => _nflStatus = Truncate(value, 1);
    }

    [Column("NFL_TIPO")]
    [StringLength(3)]
    public string NflTipo
    {
        get => _nflTipo;
        set => _nflTipo = Truncate(value, 3);
    }

    [Column("NFL_TOMADOR_NOME")]
    [StringLength(40)]
    public string NflTomadorNome
    {
        get => _nflTomadorNome;
        set => _nflTomadorNome = Truncate(value, 40);
    }

    [Column("NFL_IND_PAC_RESP")]
    [StringLength(1)]
    public string NflIndPacResp
    {
        get => _nflIndPacResp;
        set => _nflIndPacResp = Truncate(value, 1);
    }

    /// <summary>
    /// NflPacReg has the same int type as Pac.PacReg, the key of PAC. This class has no navigation
    /// property to Pac, so reading the related row needs a separate query or an explicit join.
    /// </summary>
    [Column("NFL_PAC_REG")]
    public int? NflPacReg
    {
        get;
        set;
    }

    [Column("NFL_TOMADOR_TIPO_DOC")]
    [StringLength(10)]
    public string NflTomadorTipoDoc
    {
        get => _nflTomadorTipoDoc;
        set => _nflTomadorTipoDoc = Truncate(value, 10);
    }

    /// <summary>
    /// The 16-character document column is separate from NflTomadorTipoDoc. Nothing here checks
    /// that the two are consistent.
    /// </summary>
    [Column("NFL_TOMADOR_DOC")]
    [StringLength(16)]
    public string NflTomadorDoc
    {
        get => _nflTomadorDoc;
        set => _nflTomadorDoc = Truncate(value, 16);
    }

    [Column("NFL_TOMADOR_INSC_MUNIC")]
    [StringLength(20)]
    public string NflTomadorInscMunic
    {
        get => _nflTomadorInscMunic;
        set => _nflTomadorInscMunic = Truncate(value, 20);
    }

    [Column("NFL_TOMADOR_INSC_EST")]
    [StringLength(20)]
    public string NflTomadorInscEst
    {
        get => _nflTomadorInscEst;
        set => _nflTomadorInscEst = Truncate(value, 20);
    }

    [Column("NFL_TOMADOR_TELEFONE")]
    [StringLength(14)]
    public string NflTomadorTelefone
    {
        get => _nflTomadorTelefone;
        set => _nflTomadorTelefone = Truncate(value, 14);
    }

    [Column("NFL_TOMADOR_EMAIL")]
    [StringLength(100)]
    public string NflTomadorEmail
    {
        get => _nflTomadorEmail;
        set => _nflTomadorEmail = Truncate(value, 100);
    }

    [Column("NFL_TOMADOR_END")]
    [StringLength(100)]
    public string NflTomadorEnd
    {
        get => _nflTomadorEnd;
        set => _nflTomadorEnd = Truncate(value, 100);
    }

    [Column("NFL_TOMADOR_END_NUM")]
    [StringLength(10)]
    public string NflTomadorEndNum
    {
        get => _nflTomadorEndNum;
        set => _nflTomadorEndNum = Truncate(value, 10);
    }

    [Column("NFL_TOMADOR_BAIRRO")]
    [StringLength(40)]
    public string NflTomadorBairro
    {
        get => _nflTomadorBairro;
        set => _nflTomadorBairro = Truncate(value, 40);
    }

    [Column("NFL_TOMADOR_END_COMPL")]
    [StringLength(50)]
    public string NflTomadorEndCompl
    {
        get => _nflTomadorEndCompl;
        set => _nflTomadorEndCompl = Truncate(value, 50);
    }

    [Column("NFL_TOMADOR_CEP")]
    [StringLength(9)]
    public string NflTomadorCep
    {
        get => _nflTomadorCep;
        set => _nflTomadorCep = Truncate(value, 9);
    }

    [Column("NFL_TOMADOR_CIDADE")]
    [StringLength(50)]
    public string NflTomadorCidade
    {
        get => _nflTomadorCidade;
        set => _nflTomadorCidade = Truncate(value, 50);
    }

    [Column("NFL_TOMADOR_UF")]
    [StringLength(2)]
    public string NflTomadorUf
    {
        get => _nflTomadorUf;
        set => _nflTomadorUf = Truncate(value, 2);
    }

    [Column("NFL_NT_DATAHORA_ENVIO")]
    public DateTime? NflNtDataHoraEnvio
    {
        get;
        set;
    }

    /// <summary>
    /// Precision(14, 4) allows 14 digits, with 4 after the point, so the largest value is
    /// 9999999999.9999. NflDescontoIncondicional, NflDesconto, NflImpInss, NflImpostos and
    /// NflJurosMulta use the same format.
    /// </summary>
    [Column("NFL_VALOR")]
    [Precision(14, 4)]
    public decimal NflValor
    {
        get;
        set;
    }

    [Column("NFL_DESCONTO_INCONDICIONAL")]
    [Precision(14, 4)]
    public decimal NflDescontoIncondicional
    {
        get;
        set;
    }

    [Column("NFL_DESCONTO")]
    [Precision(14, 4)]
    public decimal NflDesconto
    {
        get;
        set;
    }

    /// <summary>
    /// Precision(10, 2) keeps two decimals and at most 8 integer digits. For example, 12345678.99
    /// fits but 123456789.00 does not. NflImpCofins, NflImpCssl and NflImpIrrf share this format.
    /// </summary>
    [Column("NFL_IMP_PIS")]
    [Precision(10, 2)]
    public decimal? NflImpPis
    {
        get;
        set;
    }

    /// <summary>
    /// Each tax amount is paired with a one-character *Ret column. The amount is a nullable decimal
    /// and the flag is a separate string, so either one can be set without the other.
    /// </summary>
    [Column("NFL_IMP_PIS_RET")]
    [StringLength(1)]
    public string NflImpPisRet
    {
        get => _nflImpPisRet;
        set => _nflImpPisRet = Truncate(value, 1);
    }

    [Column("NFL_IMP_COFINS")]
    [Precision(10, 2)]
    public decimal? NflImpCofins
    {
        get;
        set;
    }

    [Column("NFL_IMP_COFINS_RET")]
    [StringLength(1)]
    public string NflImpCofinsRet
    {
        get => _nflImpCofinsRet;
        set => _nflImpCofinsRet = Truncate(value, 1);
    }

    [Column("NFL_IMP_CSSL_RET")]
    [StringLength(1)]
    public string NflImpCsslRet
    {
        get => _nflImpCsslRet;
        set => _nflImpCsslRet = Truncate(value, 1);
    }

    [Column("NFL_IMP_CSSL")]
    [Precision(10, 2)]
    public decimal? NflImpCssl
    {
        get;
        set;
    }

    /// <summary>
    /// NflImpInss uses Precision(14, 4) rather than the (10, 2) of the other taxes, so it keeps
    /// four decimals.
    /// </summary>
    [Column("NFL_IMP_INSS")]
    [Precision(14, 4)]
    public decimal? NflImpInss
    {
        get;
        set;
    }

    [Column("NFL_IMP_INSS_RET")]
    [StringLength(1)]
    public string NflImpInssRet
    {
        get => _nflImpInssRet;
        set => _nflImpInssRet = Truncate(value, 1);
    }

    [Column("NFL_IMP_IRRF")]
    [Precision(10, 2)]
    public decimal? NflImpIrrf
    {
        get;
        set;
    }

    [Column("NFL_IMP_IRRF_RET")]
    [StringLength(1)]
    public string NflImpIrrfRet
    {
        get => _nflImpIrrfRet;
        set => _nflImpIrrfRet = Truncate(value, 1);
    }

    [Column("NFL_ISS_RET")]
    [StringLength(1)]
    public string NflIssRet
    {
        get => _nflIssRet;
        set => _nflIssRet = Truncate(value, 1);
    }

    /// <summary>
    /// Precision(13, 5) is the only five-decimal format in this class: 8 integer digits and 5
    /// fractional ones, for example 12345678.12345.
    /// </summary>
    [Column("NFL_ISS")]
    [Precision(13, 5)]
    public decimal? NflIss
    {
        get;
        set;
    }

    [Column("NFL_CTI_ITEM_SERV")]
    [StringLength(7)]
    public string NflCtiItemServ
    {
        get => _nflCtiItemServ;
        set => _nflCtiItemServ = Truncate(value, 7);
    }

    [Column("NFL_CTI_COD_TRIB")]
    [StringLength(30)]
    public string NflCtiCodTrib
    {
        get => _nflCtiCodTrib;
        set => _nflCtiCodTrib = Truncate(value, 30);
    }

    [Column("NFL_ATV_COD")]
    [StringLength(10)]
    public string NflAtvCod
    {
        get => _nflAtvCod;
        set => _nflAtvCod = Truncate(value, 10);
    }

    [Column("NFL_OBS")]
    [StringLength(400)]
    public string NflObs
    {
        get => _nflObs;
        set => _nflObs = Truncate(value, 400);
    }

    /// <summary>
    /// Unlike the nullable per-tax amounts, NflImpostos and NflJurosMulta are non-nullable and are
    /// saved as 0 when never assigned.
    /// </summary>
    [Column("NFL_IMPOSTOS")]
    [Precision(14, 4)]
    public decimal NflImpostos
    {
        get;
        set;
    }

    [Column("NFL_JUROS_MULTA")]
    [Precision(14, 4)]
    public decimal NflJurosMulta
    {
        get;
        set;
    }

    [Column("NFL_USR_LOGIN")]
    [StringLength(10)]
    public string NflUsrLogin
    {
        get => _nflUsrLogin;
        set => _nflUsrLogin = Truncate(value, 10);
    }

    [Column("NFL_RPS_REAPROVEITAR")]
    [StringLength(1)]
    public string NflRpsReaproveitar
    {
        get => _nflRpsReaproveitar;
        set => _nflRpsReaproveitar = Truncate(value, 1);
    }
}
