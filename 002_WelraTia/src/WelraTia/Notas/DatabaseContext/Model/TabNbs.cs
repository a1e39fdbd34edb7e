using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Tabela de Códigos de Nomenclatura Brasileira de Serviços – NBS.
    /// </summary>
    [Table("TABNBS")]
    [PrimaryKey(nameof(TabNbsId))]
    public class TabNbs : ModelBase
    {
        private string _tabNbsCodigo;

        /// <summary>
        /// Chave primária da tabela Códigos de Nomenclatura Brasileira de Serviços (TABNBS_ID).
        /// </summary>
        [Column("TABNBS_ID")]
        public int TabNbsId { get; set; }// TABNBS_ID Int NOT NULL

        /// <summary>
        /// Código de tributação NBS (Nomenclatura Brasileira de Serviço) para o serviço
        /// </summary>
        [Column("TABNBS_CODIGO")]
        [StringLength(20)]
        public string TabNbsCodigo
        {
            // The NBS code is text of up to 20 characters, read back trimmed. The key is TabNbsId,
            // and TabNbsAliq carries a column of the same name.
            get { return _tabNbsCodigo?.Trim(); }
            set { _tabNbsCodigo = Normalize(value, 20); }
        }// TABNBS_CODIGO Char20
    }
}
