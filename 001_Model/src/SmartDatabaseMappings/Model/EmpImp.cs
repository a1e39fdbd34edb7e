/*
 * Maps EMP_IMP, keyed by its own integer id rather than by EmpIEmpCod, so one EmpIEmpCod value can
 * appear on many rows. The strings are cut to their column lengths.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("EmpIId")]
[Table("EMP_IMP")]
public class EmpImp: ModelBase
{
  
    [Column("EMP_I_ID")]
    public int EmpIId { get; set; }
  
    [Column("EMP_I_EMP_COD")]
    public int EmpIEmpCod { get; set; }
        private string _empIStrCodUnid;
    [Column("EMP_I_STR_COD_UNID"), StringLength(3)]
    public string EmpIStrCodUnid
    {
        get => _empIStrCodUnid;
        set => _empIStrCodUnid = Truncate(value,3);
    }
        private string _empICod;
    [Column("EMP_I_COD"), StringLength(10)]
    public string EmpICod
    {
        get => _empICod;
        set => _empICod = Truncate(value,10);
    }
        private string _empIEscopo;
    [Column("EMP_I_ESCOPO"), StringLength(1)]
    public string EmpIEscopo
    {
        get => _empIEscopo;
        set => _empIEscopo = Truncate(value,1);
    }
  
    /// <summary>
    /// Non-nullable, so a new instance holds 0 until it is assigned; Precision(10, 2) stores values
    /// such as 5.00 or 12345678.99.
    /// </summary>
    [Column("EMP_I_ALIQUOTA"), Precision(10, 2)]
    public decimal EmpIAliquota { get; set; }
}
}
