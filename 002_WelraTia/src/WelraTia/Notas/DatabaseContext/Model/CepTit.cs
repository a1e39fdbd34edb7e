/*
 * Entity Framework mapping of the CEP_TIT table, whose only mapped column is its key ChaveTipo, at
 * most three characters, normalized on write and trimmed on read.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("CEP_TIT")]
    [PrimaryKey(nameof(ChaveTipo))]
    public class CepTit : ModelBase
    {
        private string? _chaveTipo;
        [Column("CHAVE_TIPO")]
        [StringLength(3)]
        public string? ChaveTipo {
            get => _chaveTipo?.Trim();
            set => _chaveTipo = Normalize(value, 3);
        }
    }
}
