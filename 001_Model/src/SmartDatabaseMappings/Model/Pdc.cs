/*
 * Maps table PDC to an EF Core entity, one row per PdcPacReg value. Each string property has a
 * private backing field. Its setter passes every assigned value to the inherited Truncate, always
 * with the same number as the property's StringLength attribute, so the setter limit and the
 * declared column length stay paired. Numeric columns are plain auto-properties, and the Precision
 * attribute fixes the digits of each decimal one. No method here reads or changes another
 * property, so properties can be set in any order.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
    /// <summary>
    /// PrimaryKey takes a property name, not a column name, so renaming PdcPacReg means changing
    /// this string as well.
    /// </summary>
    [Table("PDC")]
    [PrimaryKey("PdcPacReg")]
    public class Pdc : ModelBase
    {
        /// <summary>
        /// The key is a non-nullable int, so the column is required, and it has no Truncate wrapper
        /// because only string columns are limited here.
        /// </summary>
        [Column("PDC_PAC_REG")]
        public int          PdcPacReg           { get; set; }

        [Column("PDC_TIPO_PESSOA_RESP_FIN")]
        [StringLength(1)]
        public string      PdcTipoPessoaRespFin {
            get => _pdcTipoPessoaRespFin;
            // The 1 passed to Truncate must stay equal to StringLength(1) above; changing one
            // without the other lets the stored value and the declared column length disagree.
            set => _pdcTipoPessoaRespFin = Truncate(value, 1);
        }
        private string _pdcTipoPessoaRespFin;

        [Column("PDC_IND_BRASILEIRO")]
        [StringLength(1)]
        public string      PdcIndBrasileiro    {
            get => _pdcIndBrasileiro;
            set => _pdcIndBrasileiro = Truncate(value, 1);
        }
        private string _pdcIndBrasileiro;

        [Column("PDC_TIPO_NACIONALIDADE")]
        [StringLength(1)]
        public string      PdcTipoNacionalidade {
            get => _pdcTipoNacionalidade;
            set => _pdcTipoNacionalidade = Truncate(value, 1);
        }
        private string _pdcTipoNacionalidade;

        [Column("PDC_RESP_FIN_CPF")]
        [StringLength(16)]
        public string      PdcRespFinCpf       {
            get => _pdcRespFinCpf;
            set => _pdcRespFinCpf = Truncate(value, 16);
        }
        private string _pdcRespFinCpf;

        /// <summary>
        /// Precision(6, 0) maps to a numeric column of six digits and scale zero, meaning whole
        /// numbers from -999999 to 999999; being nullable, it may also hold null.
        /// </summary>
        [Column("PDC_RESP_FIN_CDE")]
        [Precision(6, 0)]
        public decimal?     PdcRespFinCde       { get; set; }

        [Column("PDC_RESP_FIN_NOME")]
        [StringLength(40)]
        public string      PdcRespFinNome      {
            get => _pdcRespFinNome;
            set => _pdcRespFinNome = Truncate(value, 40);
        }
        private string _pdcRespFinNome;

        [Column("PDC_RESP_FIN_END")]
        [StringLength(40)]
        public string      PdcRespFinEnd       {
            get => _pdcRespFinEnd;
            set => _pdcRespFinEnd = Truncate(value, 40);
        }
        private string _pdcRespFinEnd;

        /// <summary>
        /// Precision(18, 0) allows whole numbers of up to eighteen digits, far wider than the six
        /// digits of PdcRespFinCde.
        /// </summary>
        [Column("PDC_RESP_FIN_END_NUM")]
        [Precision(18, 0)]
        public decimal?     PdcRespFinEndNum    { get; set; }

        [Column("PDC_RESP_FIN_COMPL")]
        [StringLength(40)]
        public string      PdcRespFinCompl     {
            get => _pdcRespFinCompl;
            set => _pdcRespFinCompl = Truncate(value, 40);
        }
        private string _pdcRespFinCompl;

        [Column("PDC_RESP_FIN_CEP")]
        [StringLength(9)]
        public string      PdcRespFinCep       {
            get => _pdcRespFinCep;
            set => _pdcRespFinCep = Truncate(value, 9);
        }
        private string _pdcRespFinCep;

        [Column("PDC_RESP_FIN_EMAIL")]
        [StringLength(100)]
        public string      PdcRespFinEmail     {
            get => _pdcRespFinEmail;
            set => _pdcRespFinEmail = Truncate(value, 100);
        }
        private string _pdcRespFinEmail;

        [Column("PDC_RESP_INSC_MUN")]
        [StringLength(20)]
        public string      PdcRespInscMun      {
            get => _pdcRespInscMun;
            set => _pdcRespInscMun = Truncate(value, 20);
        }
        private string _pdcRespInscMun;

        [Column("PDC_RESP_FIN_FONE1")]
        [StringLength(14)]
        public string      PdcRespFinFone1     {
            get => _pdcRespFinFone1;
            set => _pdcRespFinFone1 = Truncate(value, 14);
        }
        private string _pdcRespFinFone1;

    }
}
