/*
 * Maps the EMP_RENRORIO table to an EF Core entity with one row per EmpRenrorioEmpCod, holding
 * integer codes, decimal rates and many one-character flag columns. Each string column sits behind
 * a private backing field. The setter passes the value through ModelBase.Normalize with the same
 * length as the property's StringLength. The getter reads the field, usually trimming it, and
 * substitutes a default while the field is still null. The defaults are "N" for the one-character
 * flags except EmpRenrorioNtIssAliq, which uses "S", and "" for three longer columns; the other
 * nullable strings have none. Numeric columns are plain auto-properties with no conversion.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Net.WebSockets;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model;

/// <summary>
/// The PrimaryKey attribute names the property EmpRenrorioEmpCod, not the column; the
/// EMP_RENRORIO_EMP_COD column name comes from the Column attribute on that property.
/// </summary>
[Table( "EMP_RENRORIO" )]
[PrimaryKey("EmpRenrorioEmpCod")]
public class EmpRenrorio : ModelBase
{   
    /// <summary>
    /// The key is a non-nullable int, so an instance created without assigning it carries 0 as its
    /// key value.
    /// </summary>
    [Column("EMP_RENRORIO_EMP_COD")]
    public int EmpRenrorioEmpCod {get; set;}
    [Column("EMP_RENRORIO_REG_ESP_TRIBUTACAO")]
    public int? EmpRenrorioRegEspTributacao {get; set;}
    [Column("EMP_RENRORIO_NAT_TRIBUTACAO")]
    public int? EmpRenrorioNatTributacao {get; set;}
    /// <summary>
    /// The backing field is null only until the setter first runs; Normalize is called without
    /// acceptNull, so the setter stores a string even when it is given null.
    /// </summary>
    private string? _empRenrorioNtProducao;
    [Column("EMP_RENRORIO_NT_PRODUCAO")]
    [StringLength(1)]
    public string EmpRenrorioNtProducao {
        // Trace: a new instance reads "N", but after null or "  " is assigned, Normalize stores
        // "", and the getter returns "" instead of "N", because the fallback only covers a null
        // field.
        get => _empRenrorioNtProducao?.Trim() ?? "N";
        // Normalize cuts to one character before trimming, so "SIM" is stored as "S", while " S"
        // is cut to " " and then trimmed to "".
        set => _empRenrorioNtProducao = Normalize(value, 1);
    }
    private string? _empRenrorioNtNfseNacional;
    [Column("EMP_RENRORIO_NT_NFSE_NACIONAL")]
    [StringLength(1)]
    public string EmpRenrorioNtNfseNacional {
        get => _empRenrorioNtNfseNacional?.Trim() ?? "N";
        set => _empRenrorioNtNfseNacional = Normalize(value, 1);
    }

    /// <summary>
    /// The field name does not mirror the property name EmpRenrorioNtConNfseNac; only this
    /// property's getter and setter touch it.
    /// </summary>
    private string? _empRenrorioConsultaNfseNacional;
    [Column("EMP_RENRORIO_NT_CON_NFSE_NAC")]
    [StringLength(1)]
    public string EmpRenrorioNtConNfseNac{
        get => _empRenrorioConsultaNfseNacional?.Trim() ?? "N";
        set => _empRenrorioConsultaNfseNacional = Normalize(value, 1);
    }
    /// <summary>
    /// Integer columns like this one have no backing field, so any int or null is stored and
    /// returned unchanged.
    /// </summary>
    [Column("EMP_RENRORIO_NT_TIPO_CONTRATO")]
    public int? EmpRenrorioNtTipoContrato {get; set;}
    private string? _empRenrorioNtAtivo;
    [Column("EMP_RENRORIO_NT_ATIVO")]
    [StringLength(1)]
    public string EmpRenrorioNtAtivo {
        get => _empRenrorioNtAtivo?.Trim() ?? "N";
        set => _empRenrorioNtAtivo = Normalize(value, 1);
    }
    private string? _empRenrorioNtIdCertificado;
    [Column("EMP_RENRORIO_NT_ID_CERTIFICADO")]
    [StringLength(100)]
    public string? EmpRenrorioNtIdCertificado {
        get => _empRenrorioNtIdCertificado?.Trim();
        set => _empRenrorioNtIdCertificado = Normalize(value, 100);
    }
    [Column("EMP_RENRORIO_REGIME_TRIBUTARIO")]
    public int? EmpRenrorioRegimeTributario {get; set;}
    private string? _empRenrorioNtRpsSerieIni;
    [Column("EMP_RENRORIO_NT_RPS_SERIE_INI")]
    [StringLength(3)]
    public string? EmpRenrorioNtRpsSerieIni {
        get => _empRenrorioNtRpsSerieIni?.Trim();
        set => _empRenrorioNtRpsSerieIni = Normalize(value, 3);
    }
    /// <summary>
    /// This is a plain nullable int kept beside EmpRenrorioNtRpsSerieIni, with no conversion or
    /// range check in this class.
    /// </summary>
    [Column("EMP_RENRORIO_NT_RPS_NUM_INI")]
    public int? EmpRenrorioNtRpsNumIni {get; set;}
    [Column("EMP_RENRORIO_REG_APUR_TRIB")]
    public int? EmpRenrorioRegApurTrib {get; set;}
    private string? _empRenrorioEnviarCnae;
    [Column("EMP_RENRORIO_ENVIAR_CNAE")]
    [StringLength(1)]
    public string EmpRenrorioEnviarCnae {
        get => _empRenrorioEnviarCnae?.Trim() ?? "N";
        set => _empRenrorioEnviarCnae = Normalize(value, 1);
    }
    [Column("EMP_RENRORIO_TOTAIS_APROX")]
    public int? EmpRenrorioTotaisAprox {get; set;}
    private string? _empRenrorioEnviarRegular;
    [Column("EMP_RENRORIO_ENVIAR_REGULAR")]
    [StringLength(1)]
    public string EmpRenrorioEnviarRegular {
        get => _empRenrorioEnviarRegular?.Trim() ?? "N";
        set => _empRenrorioEnviarRegular = Normalize(value, 1);
    }
    private string? _empRenrorioExigeCst;
    [Column("EMP_RENRORIO_EXIGE_CST")]
    [StringLength(1)]
    public string EmpRenrorioExigeCst {
        get => _empRenrorioExigeCst?.Trim() ?? "N";
        set => _empRenrorioExigeCst = Normalize(value, 1);
    }
    private string? _empRenrorioCst;
    [Column("EMP_RENRORIO_CST")]
    [StringLength(2)]
    public string? EmpRenrorioCst {
        // This column follows the same pattern with a two-character limit, so "123" is stored as
        // "12".
        get => _empRenrorioCst?.Trim();
        set => _empRenrorioCst = Normalize(value, 2);
    }  
    [Column("EMP_RENRORIO_TP_TRIBUTACAO")]
    public int? EmpRenrorioTpTributacao {get; set;}
    private string? _empRenrorioNtPcZer;
    [Column("EMP_RENRORIO_NT_PC_ZER")]
    [StringLength(1)]
    public string EmpRenrorioNtPcZer {
        get => _empRenrorioNtPcZer?.Trim() ?? "N";
        set => _empRenrorioNtPcZer = Normalize(value, 1);
    }
    private string? _empRenrorioNtPcBc;
    [Column("EMP_RENRORIO_NT_PC_BC")]
    [StringLength(1)]
    public string EmpRenrorioNtPcBc {
        get => _empRenrorioNtPcBc?.Trim() ?? "N";
        set => _empRenrorioNtPcBc = Normalize(value, 1);
    }
    private string? _empRenrorioNtCsllZer;
    [Column("EMP_RENRORIO_NT_CSLL_ZER")]
    [StringLength(1)]
    public string EmpRenrorioNtCsllZer {
        get => _empRenrorioNtCsllZer?.Trim() ?? "N";
        set => _empRenrorioNtCsllZer = Normalize(value, 1);
    }
    private string? _empRenrorioNtInssZer;
    [Column("EMP_RENRORIO_NT_INSS_ZER")]
    [StringLength(1)]
    public string EmpRenrorioNtInssZer {
        get => _empRenrorioNtInssZer?.Trim() ?? "N";
        set => _empRenrorioNtInssZer = Normalize(value, 1);
    }
    private string? _empRenrorioNtIrrfZer;
    [Column("EMP_RENRORIO_NT_IRRF_ZER")]
    [StringLength(1)]
    public string EmpRenrorioNtIrrfZer {
        get => _empRenrorioNtIrrfZer?.Trim() ?? "N";
        set => _empRenrorioNtIrrfZer = Normalize(value, 1);
    }
    private string? _empRenrorioNtEnvCodTrib;
    [Column("EMP_RENRORIO_NT_ENV_COD_TRIB")]
    [StringLength(1)]
    public string EmpRenrorioNtEnvCodTrib {
        get => _empRenrorioNtEnvCodTrib?.Trim() ?? "N";
        set => _empRenrorioNtEnvCodTrib = Normalize(value, 1);
    }
    private string? _empRenrorioRetNt007;
    [Column("EMP_RENRORIO_RET_NT007")]
    [StringLength(1)]
    public string EmpRenrorioRetNt007 {
        // This getter does not trim, but values stored through the setter are already trimmed by
        // Normalize; the "N" fallback applies only to an unassigned field.
        get => _empRenrorioRetNt007 ?? "N";
        set => _empRenrorioRetNt007 = Normalize(value, 1) ?? "N";
    }
    private string? _empRenrorioEnvIbsCbs;
    [Column("EMP_RENRORIO_ENV_IBS_CBS")]
    [StringLength(1)]
    public string EmpRenrorioEnvIbsCbs {
        // Like EmpRenrorioRetNt007, this getter skips Trim and relies on Normalize having trimmed
        // the stored value.
        get => _empRenrorioEnvIbsCbs ?? "N";
        set => _empRenrorioEnvIbsCbs = Normalize(value, 1);
    }
    /// <summary>
    /// Precision(5,2) gives a column of five digits with two after the decimal point, so magnitudes
    /// reach at most 999.99. The same holds for EmpRenrorioIbsMun and EmpRenrorioCbs.
    /// </summary>
    [Column("EMP_RENRORIO_IBS_EST")]
    [Precision(5,2)]
    public decimal? EmpRenrorioIbsEst {get; set;}
    [Column("EMP_RENRORIO_IBS_MUN")]
    [Precision(5,2)]
    public decimal? EmpRenrorioIbsMun {get; set;}
    [Column("EMP_RENRORIO_CBS")]
    [Precision(5,2)]
    public decimal? EmpRenrorioCbs {get; set;}
    private string? _empRenrorioOutrasInfo;
    [Column("EMP_RENRORIO_OUTRAS_INFO")]
    [StringLength(1000)]
    public string? EmpRenrorioOutrasInfo {
        get => _empRenrorioOutrasInfo?.Trim();
        // Text longer than 1000 characters keeps its first 1000, and whitespace left at either
        // edge of that cut is removed by the trim.
        set => _empRenrorioOutrasInfo = Normalize(value, 1000);
    }
    private string? _empRenrorioEnviarCct;
    [Column("EMP_RENRORIO_ENVIAR_CCT")]
    [StringLength(1)]
    public string? EmpRenrorioEnviarCct {
        // The property is declared as string?, but the getter falls back to "N", so it never
        // returns null; it can still return "" after null is assigned.
        get => _empRenrorioEnviarCct?.Trim() ?? "N";
        set => _empRenrorioEnviarCct = Normalize(value, 1);
    }
    private string? _empRenrorioEnviarDest;
    [Column("EMP_RENRORIO_ENVIAR_DEST")]
    [StringLength(1)]
    public string EmpRenrorioEnviarDest {
        get => _empRenrorioEnviarDest?.Trim() ?? "N";
        set => _empRenrorioEnviarDest = Normalize(value, 1);
    }
    [Column("EMP_RENRORIO_NT_TP_IMUNIDADE")]
    public int? EmpRenrorioNtTpImunidade {get; set;}
    private string? _empRenrorioNtPcZerNr;
    [Column("EMP_RENRORIO_NT_PC_ZER_NR")]
    [StringLength(1)]
    public string EmpRenrorioNtPcZerNr {
        get => _empRenrorioNtPcZerNr?.Trim() ?? "N";
        set => _empRenrorioNtPcZerNr = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtCsZerNr;
    [Column("EMP_RENRORIO_NT_CS_ZER_NR")]
    [StringLength(1)]
    public string EmpRenrorioNtCsZerNr {
        get => _empRenrorioNtCsZerNr?.Trim() ?? "N";
        set => _empRenrorioNtCsZerNr = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtInZerNr;
    [Column("EMP_RENRORIO_NT_IN_ZER_NR")]
    [StringLength(1)]
    public string EmpRenrorioNtInZerNr {
        get => _empRenrorioNtInZerNr?.Trim() ?? "N";
        set => _empRenrorioNtInZerNr = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtIrZerNr;
    [Column("EMP_RENRORIO_NT_IR_ZER_NR")]
    [StringLength(1)]
    public string EmpRenrorioNtIrZerNr {
        get => _empRenrorioNtIrZerNr?.Trim() ?? "N";
        set => _empRenrorioNtIrZerNr = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtVersao;
    [Column("EMP_RENRORIO_NT_VERSAO")]
    [StringLength(10)]
    public string EmpRenrorioNtVersao {
        // This defaults to "" rather than "N" while unassigned, and an input of 12 characters
        // keeps only its first 10 before trimming.
        get => _empRenrorioNtVersao?.Trim() ?? "";
        set => _empRenrorioNtVersao = Normalize(value, 10)?.Trim();
    }
    [Column("EMP_RENRORIO_AP_PIS_ALIQ")]
    public decimal? EmpRenrorioApPisAliq {get; set;}
    [Column("EMP_RENRORIO_AP_COFINS_ALIQ")]
    public decimal? EmpRenrorioApCofinsAliq {get; set;}
    private string? _empRenrorioNtIbptToken;
    [Column("EMP_RENRORIO_NT_IBPT_TOKEN")]
    [StringLength(100)]
    public string EmpRenrorioNtIbptToken {
        // This also defaults to "" while unassigned, with the 100-character cut applied before
        // trimming.
        get => _empRenrorioNtIbptToken?.Trim() ?? "";
        set => _empRenrorioNtIbptToken = Normalize(value, 100)?.Trim();
    }
    [Column("EMP_RENRORIO_NT_LAYOUT")]
    public int? EmpRenrorioNtLayout {get; set;}
    private string? _empRenrorioNtCsllBc;
    [Column("EMP_RENRORIO_NT_CSLL_BC")]
    [StringLength(1)]
    public string EmpRenrorioNtCsllBc {
        // The _BC flags follow the same rule as the other flags: "N" until assigned, and "" after
        // null or blank input.
        get => _empRenrorioNtCsllBc?.Trim() ?? "N";
        set => _empRenrorioNtCsllBc = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtInssBc;
    [Column("EMP_RENRORIO_NT_INSS_BC")]
    [StringLength(1)]
    public string EmpRenrorioNtInssBc {
        get => _empRenrorioNtInssBc?.Trim() ?? "N";
        set => _empRenrorioNtInssBc = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtIrBc;
    [Column("EMP_RENRORIO_NT_IR_BC")]
    [StringLength(1)]
    public string EmpRenrorioNtIrBc {
        get => _empRenrorioNtIrBc?.Trim() ?? "N";
        set => _empRenrorioNtIrBc = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtMotCancFixo;
    [Column("EMP_RENRORIO_NT_MOT_CANC_FIXO")]
    [StringLength(10)]
    public string EmpRenrorioNtMotCancFixo {
        // This defaults to "" while unassigned, like EmpRenrorioNtVersao, with the same
        // 10-character cut.
        get => _empRenrorioNtMotCancFixo?.Trim() ?? "";
        set => _empRenrorioNtMotCancFixo = Normalize(value, 10)?.Trim();
    }
    private string? _empRenrorioNtMotCancEnvia;
    [Column("EMP_RENRORIO_NT_MOT_CANC_ENVIA")]
    [StringLength(1)]
    public string EmpRenrorioNtMotCancEnvia {
        get => _empRenrorioNtMotCancEnvia?.Trim() ?? "N";
        set => _empRenrorioNtMotCancEnvia = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioResolverCanc;
    [Column("EMP_RENRORIO_RESOLVER_CANC")]
    [StringLength(1)]
    public string EmpRenrorioResolverCanc {
        get => _empRenrorioResolverCanc?.Trim() ?? "N";
        set => _empRenrorioResolverCanc = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioEnvIbsCbsAliq;
    [Column("EMP_RENRORIO_ENV_IBS_CBS_ALIQ")]
    [StringLength(1)]
    public string EmpRenrorioEnvIbsCbsAliq{
        get => _empRenrorioEnvIbsCbsAliq?.Trim() ?? "N";
        set => _empRenrorioEnvIbsCbsAliq = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtEnvCodigoNbs;
    [Column("EMP_RENRORIO_NT_ENV_CODIGO_NBS")]
    [StringLength(1)]
    public string? EmpRenrorioNtEnvCodigoNbs {
        // The property is nullable in type only: the "N" fallback means the getter returns a
        // string in every case.
        get => _empRenrorioNtEnvCodigoNbs?.Trim() ?? "N";
        set => _empRenrorioNtEnvCodigoNbs = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtEnvApurPro;
    [Column("EMP_RENRORIO_NT_ENV_APUR_PRO")]
    [StringLength(1)]
    public string? EmpRenrorioNtEnvApurPro {
        get => _empRenrorioNtEnvApurPro?.Trim() ?? "N";
        set => _empRenrorioNtEnvApurPro = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtIssAliq;
    [Column("EMP_RENRORIO_NT_ISS_ALIQ")]
    [StringLength(1)]
    public string? EmpRenrorioNtIssAliq {
        // This is the only one-character flag here whose unassigned default is "S" rather than
        // "N".
        get => _empRenrorioNtIssAliq?.Trim() ?? "S";
        set => _empRenrorioNtIssAliq = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtEnviaResumo;
    [Column("EMP_RENRORIO_NT_ENVIA_RESUMO")]
    [StringLength(1)]
    public string? EmpRenrorioNtEnviaResumo {
        get => _empRenrorioNtEnviaResumo?.Trim() ?? "N";
        set => _empRenrorioNtEnviaResumo = Normalize(value, 1)?.Trim();
    }
    private string? _empRenrorioNtIbsRedIss;
    [Column("EMP_RENRORIO_NT_IBS_RED_ISS")]
    [StringLength(1)]
    public string? EmpRenrorioNtIbsRedIss {
        get => _empRenrorioNtIbsRedIss?.Trim() ?? "N";
        // The same flag rule applies: "N" until first assigned, then the trimmed first character
        // of the input, or "" for null or blank input.
        set => _empRenrorioNtIbsRedIss = Normalize(value, 1)?.Trim();
    }
}
