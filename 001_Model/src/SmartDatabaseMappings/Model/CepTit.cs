/*
 * Maps the CEP_TIT table, whose only column is its three-character key; a longer assigned value
 * keeps its first three characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("ChaveTipo")]
[Table("CEP_TIT")]
public class CepTit: ModelBase
{
  
        private string _chaveTipo;
    [Column("CHAVE_TIPO"), StringLength(3)]
    public string ChaveTipo
    {
        get => _chaveTipo;
        set => _chaveTipo = Truncate(value,3);
    }
}
}
