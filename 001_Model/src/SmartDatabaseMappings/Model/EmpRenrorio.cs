/*
 * Maps EMP_RENRORIO, a per-code settings row keyed by a single integer. It mixes nullable integer
 * columns with one-character string flags, plus a 100-character text id and a three-character text
 * start value. Every string setter cuts its input to its column length through ModelBase.Truncate,
 * and the integers are stored as assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
/// <summary>
/// A single-column key, so each EmpRenrorioEmpCod value can have at most one row.
/// </summary>
[PrimaryKey("EmpRenrorioEmpCod")]
[Table("EMP_RENRORIO")]
public class EmpRenrorio: ModelBase
{
  
    [Column("EMP_RENRORIO_EMP_COD")]
    public int EmpRenrorioEmpCod { get; set; }
  
    [Column("EMP_RENRORIO_REG_ESP_TRIBUTACAO")]
    public int? EmpRenrorioRegEspTributacao { get; set; }
  
    [Column("EMP_RENRORIO_NAT_TRIBUTACAO")]
    public int? EmpRenrorioNatTributacao { get; set; }
        private string _empRenrorioNtProducao;
    [Column("EMP_RENRORIO_NT_PRODUCAO"), StringLength(1)]
    public string EmpRenrorioNtProducao
    {
        get => _empRenrorioNtProducao;
        set => _empRenrorioNtProducao = Truncate(value,1);
    }
        private string _empRenrorioNtNfseNacional;
    [Column("EMP_RENRORIO_NT_NFSE_NACIONAL"), StringLength(1)]
    public string EmpRenrorioNtNfseNacional
    {
        get => _empRenrorioNtNfseNacional;
        set => _empRenrorioNtNfseNacional = Truncate(value,1);
    }
        /// <summary>
        /// The property name differs from its column name; the Column attribute, not the property
        /// name, decides which column EF Core reads and writes.
        /// </summary>
        private string _empRenrorioConsultaNfseNacional;
    [Column("EMP_RENRORIO_NT_CON_NFSE_NAC"), StringLength(1)]
    public string EmpRenrorioConsultaNfseNacional
    {
        get => _empRenrorioConsultaNfseNacional;
        set => _empRenrorioConsultaNfseNacional = Truncate(value,1);
    }
  
    [Column("EMP_RENRORIO_NT_TIPO_CONTRATO")]
    public int? EmpRenrorioNtTipoContrato { get; set; }
        private string _empRenrorioNtAtivo;
    [Column("EMP_RENRORIO_NT_ATIVO"), StringLength(1)]
    public string EmpRenrorioNtAtivo
    {
        get => _empRenrorioNtAtivo;
        set => _empRenrorioNtAtivo = Truncate(value,1);
    }
        /// <summary>
        /// A longer value keeps only its first 100 characters.
        /// </summary>
        private string _empRenrorioNtIdCertificado;
    [Column("EMP_RENRORIO_NT_ID_CERTIFICADO"), StringLength(100)]
    public string EmpRenrorioNtIdCertificado
    {
        get => _empRenrorioNtIdCertificado;
        set => _empRenrorioNtIdCertificado = Truncate(value,100);
    }
  
    [Column("EMP_RENRORIO_REGIME_TRIBUTARIO")]
    public int? EmpRenrorioRegimeTributario { get; set; }
        /// <summary>
        /// Stored separately from EmpRenrorioNtRpsNumIni: this one is text of up to three
        /// characters, while that one is a nullable int.
        /// </summary>
        private string _empRenrorioNtRpsSerieIni;
    [Column("EMP_RENRORIO_NT_RPS_SERIE_INI"), StringLength(3)]
    public string EmpRenrorioNtRpsSerieIni
    {
        get => _empRenrorioNtRpsSerieIni;
        set => _empRenrorioNtRpsSerieIni = Truncate(value,3);
    }
  
    [Column("EMP_RENRORIO_NT_RPS_NUM_INI")]
    public int? EmpRenrorioNtRpsNumIni { get; set; }
}
}
