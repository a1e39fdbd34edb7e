using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Tabela de domínio de identificadores de indicação de operação.
    /// </summary>
    [Table("TABINDOP")]
    [PrimaryKey(nameof(TabIndOpId))]
    public class TabIndOp : ModelBase
    {
        private string _tabIndOpCodigo;

        /// <summary>
        /// Chave primária da tabela de cadastro de identificadores de indicação de operação (TABINDOP_ID). INT NOT NULL.
        /// </summary>
        [Column("TABINDOP_ID")]
        public int TabIndOpId { get; set; }// TABINDOP_ID Int NOT NULL

        /// <summary>
        /// Código do identificador de indicação de operação.
        /// </summary>
        [Column("TABINDOP_CODIGO")]
        [StringLength(6)]
        public string TabIndOpCodigo
        {
            // The code holds up to 6 characters and is read back trimmed. The primary key is
            // TabIndOpId, not this code.
            get { return _tabIndOpCodigo?.Trim(); }
            set { _tabIndOpCodigo = Normalize(value, 6); }
        }// TABINDOP_CODIGO Char6
    }
}
