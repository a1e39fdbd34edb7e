using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Sistema de tributação dos itens de serviço utilizado nas NFSe.
    /// </summary>
    [Table("STR")]
    [PrimaryKey(nameof(StrCod))]
    public class Str : ModelBase
    {
        /// <summary>
        /// The primary key is this 3-character code. The getter trims, so shorter codes read back
        /// without padding.
        /// </summary>
        private string _strCod;
        /// <summary>
        /// Código do sistema de tributação de serviço (3 caracteres).
        /// </summary>
        [Column("STR_COD")]
        [StringLength(3)]
        public string StrCod
        {
            get { return _strCod?.Trim(); }
            set { _strCod = Normalize(value, 3); }
        }// STR_COD Char3

        /// <summary>
        /// Código da empresa à qual este sistema de tributação pertence.
        /// </summary>
        [Column("STR_EMP_COD")]
        public int? StrEmpCod { get; set; }// STR_EMP_COD Int4
    }
}
