/*
 * Maps the ATV table to an EF Core entity keyed by one string code. Each setter passes its value
 * through ModelBase.Truncate, so the code keeps at most 10 characters and the description at most
 * 255.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("AtvCod")]
[Table("ATV")]
public class Atv: ModelBase
{
  
        private string _atvCod;
    [Column("ATV_COD"), StringLength(10)]
    public string AtvCod
    {
        get => _atvCod;
        set => _atvCod = Truncate(value,10);
    }
        private string _atvDescr;
    [Column("ATV_DESCR"), StringLength(255)]
    public string AtvDescr
    {
        get => _atvDescr;
        set => _atvDescr = Truncate(value,255);
    }
}
}
