/*
 * Maps EMP_CFG, which holds one string value of up to 255 characters for each pair of a
 * five-character code and an integer code. Together the two codes form the composite key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
/// <summary>
/// Because the setter truncates, two codes that differ only after their fifth character map to the
/// same key.
/// </summary>
[PrimaryKey("EmpCfgDomCfgCod", "EmpCfgEmpCod")]
[Table("EMP_CFG")]
public class EmpCfg: ModelBase
{
  
        private string _empCfgDomCfgCod;
    [Column("EMP_CFG_DOM_CFG_COD"), StringLength(5)]
    public string EmpCfgDomCfgCod
    {
        get => _empCfgDomCfgCod;
        set => _empCfgDomCfgCod = Truncate(value,5);
    }
  
    [Column("EMP_CFG_EMP_COD")]
    public int EmpCfgEmpCod { get; set; }
        private string _empCfgValor;
    [Column("EMP_CFG_VALOR"), StringLength(255)]
    public string EmpCfgValor
    {
        get => _empCfgValor;
        set => _empCfgValor = Truncate(value,255);
    }
}
}
