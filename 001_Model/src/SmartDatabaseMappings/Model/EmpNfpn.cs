/*
 * Maps EMP_NFPN keyed by an integer code. It has three nullable integer id columns and two
 * nullable integer type columns, and EmpNfpnEntGov is its only string, cut to one character.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("EmpNfpnCod")]
[Table("EMP_NFPN")]
public class EmpNfpn: ModelBase
{
  
    [Column("EMP_NFPN_COD")]
    public int EmpNfpnCod { get; set; }
  
    /// <summary>
    /// Null here means the column has no value, which is distinct from 0; the same holds for every
    /// nullable int in this class.
    /// </summary>
    [Column("EMP_NFPN_UNI_TABINDOP_ID")]
    public int? EmpNfpnUniTabIndOpId { get; set; }
  
    [Column("EMP_NFPN_TELE_TABINDOP_ID")]
    public int? EmpNfpnTeleTabIndOpId { get; set; }
  
    [Column("EMP_NFPN_DOM_TABINDOP_ID")]
    public int? EmpNfpnDomTabIndOpId { get; set; }
        private string _empNfpnEntGov;
    [Column("EMP_NFPN_ENT_GOV"), StringLength(1)]
    public string EmpNfpnEntGov
    {
        get => _empNfpnEntGov;
        set => _empNfpnEntGov = Truncate(value,1);
    }
  
    [Column("EMP_NFPN_TIPO_ENT_GOV")]
    public int? EmpNfpnTipoEntGov { get; set; }
  
    [Column("EMP_NFPN_TIPO_OPERACAO")]
    public int? EmpNfpnTipoOperacao { get; set; }
}
}
