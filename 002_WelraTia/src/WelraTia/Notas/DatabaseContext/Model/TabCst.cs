using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Tabela de Códigos de Situação Tributária e a classificação tributária correlata, com os percentuais de redução.
    /// </summary>
    [Table("TABCST")]
    [PrimaryKey(nameof(TabCstId))]
    public class TabCst:ModelBase
    {
        /// <summary>
        /// Both codes use Normalize on write and Trim on read. The reduction percentages are
        /// decimal(5,2): at most 999.99 with two decimals, so 12.5 is stored as 12.50.
        /// </summary>
        private string _tabCstCst;
        private string _tabCstClassTrib;

        /// <summary>
        /// Chave primária da tabela de códigos de situação tributária (TABCST_ID).
        /// </summary>
        [Column("TABCST_ID")]
        public int TabCstId { get; set; }// TABCST_ID Int NOT NULL

        /// <summary>
        /// Código da situação tributária (CST) para o serviço.
        /// </summary>
        [Column("TABCST_CST")]
        [StringLength(3)]
        public string TabCstCst
        {
            // CST is 3 wide and the classification code is 6. DtoAtividades carries both as
            // nullable strings without a length limit.
            get { return _tabCstCst?.Trim(); }
            set { _tabCstCst = Normalize(value, 3); }
        }// TABCST_CST Char3

        /// <summary>
        /// Código da classificação tributária correlata à situação tributária.
        /// </summary>
        [Column("TABCST_CLASSTRIB")]
        [StringLength(6)]
        public string TabCstClassTrib
        {
            // The classification code is read trimmed. Rows are keyed by TabCstId, not by the CST
            // and classification pair.
            get { return _tabCstClassTrib?.Trim(); }
            set { _tabCstClassTrib = Normalize(value, 6); }
        }// TABCST_CLASSTRIB Char6

        /// <summary>
        /// Percentual de redução na base de cálculo para o município. Este percentual é aplicado no valor informado no item do serviço prestado.
        /// </summary>
        [Column("TABCST_PERC_REDU_MUN")]
        [Precision(5, 2)]
        public decimal? TabCstPercReduMunicipal { get; set; } // TABCST_PERC_REDU_MUN 

        /// <summary>
        /// Percentual de redução na base de cálculo para o estado. Este percentual é aplicado no valor informado no item do serviço prestado.
        /// </summary>
        [Column("TABCST_PERC_REDU_EST")]
        [Precision(5, 2)]
        public decimal? TabCstPercReduEstadual { get; set; } // TABCST_PERC_REDU_EST

        /// <summary>
        /// Percentual de redução na base de cálculo federal. Este percentual é aplicado no valor informado no item do serviço prestado.
        /// </summary>
        [Column("TABCST_PERC_REDU_FED")]
        [Precision(5, 2)]
        public decimal? TabCstPercReduFederal { get; set; } // TABCST_PERC_REDU_FED
    }
}
