/*
 * Maps table STR to an EF Core entity keyed by a three-character string code, with a name, a
 * nullable int, a one-digit decimal and a one-character type. Every string setter stores what the
 * inherited Truncate returns for its StringLength limit.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
    /// <summary>
    /// The key is the string StrCod, so the caller must set it before adding a row, and what
    /// Truncate returns for limit 3 becomes the key value.
    /// </summary>
    [Table("STR")]
    [PrimaryKey("StrCod")]
    public class Str : ModelBase
    {
        [Column("STR_COD")]
        [StringLength(3)]
        public string      StrCod      {
            get => _strCod;
            set => _strCod = Truncate(value, 3);
        }
        private string _strCod;

        [Column("STR_NOME")]
        [StringLength(40)]
        public string      StrNome     {
            get => _strNome;
            set => _strNome = Truncate(value, 40);
        }
        private string _strNome;

        [Column("STR_EMP_COD")]
        public int?         StrEmpCod   { get; set; }

        /// <summary>
        /// Precision(1, 0) allows a single whole digit, from -9 to 9, or null.
        /// </summary>
        [Column("STR_PADRAO_PRECO")]
        [Precision(1, 0)]
        public decimal?     StrPadraoPreco { get; set; }

        [Column("STR_TIPO")]
        [StringLength(1)]
        public string      StrTipo     {
            get => _strTipo;
            set => _strTipo = Truncate(value, 1);
        }
        private string _strTipo;
    }
}
