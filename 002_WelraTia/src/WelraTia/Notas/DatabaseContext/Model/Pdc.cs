using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Dados do responsável financeiro vinculado a um cliente do cadastro (PAC). 
    /// Armazena contatos e informações cadastrais da pessoa que responde financeiramente pelo tomador.
    /// </summary>
    [Table("PDC")]
    [PrimaryKey(nameof(PdcPacReg))]
    public class Pdc : ModelBase
    {
        /// <summary>
        /// These follow the same pattern as Pac: the setter passes the column width to Normalize
        /// and the getter trims, with null passing through as null.
        /// </summary>
        private string _pdcTipoPessoaRespFin;
        private string _pdcRespFinCpf;
        private string _pdcRespFinNome;
        private string _pdcRespFinEnd;
        private string _pdcRespFinCompl;
        private string _pdcRespFinCep;
        private string _pdcRespFinEmail;
        private string _pdcRespInscMun;
        private string _pdcRespFinFone1;
        private string _pdcNumPassaporte;
        private string _pdcIndBrasileiro;
        private string _pdcOutroDocTipo;
        private string _pdcOutroDocNum;
        private string _pdcTipoNacionalidade;
        private string _pdcRespFinIndTipo;
        private string _pdcRespFinIndBrasileiro;

        /// <summary>
        /// Código do cliente (PAC) ao qual este responsável financeiro pertence. Chave primária da tabela.
        /// </summary>
        [Column("PDC_PAC_REG")]
        public int PdcPacReg { get; set; }// PDC_PAC_REG Int4

        /// <summary>
        /// Tipo da pessoa do responsável financeiro.
        /// </summary>
        [Column("PDC_TIPO_PESSOA_RESP_FIN")]
        [StringLength(1)]
        public string PdcTipoPessoaRespFin
        {
            // This is a single-character code. The shown code puts no rule on which letters are
            // accepted.
            get { return _pdcTipoPessoaRespFin?.Trim(); }
            set { _pdcTipoPessoaRespFin = Normalize(value, 1); }
        }// PDC_TIPO_PESSOA_RESP_FIN Char1

        /// <summary>
        /// CPF ou CNPJ do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_CPF")]
        [StringLength(16)]
        public string PdcRespFinCpf
        {
            get { return _pdcRespFinCpf?.Trim(); }
            // The width is 16, against 12 in Pac.PacNumCpf and 14 in Psv.PsvCpf. Copying a
            // document number between them must respect the narrower width.
            set { _pdcRespFinCpf = Normalize(value, 16); }
        }// PDC_RESP_FIN_CPF Char16

        /// <summary>
        /// Código numérico do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_CDE")]
        [Precision(6, 0)]
        public decimal? PdcRespFinCde { get; set; }// PDC_RESP_FIN_CDE Numeric6

        /// <summary>
        /// Nome completo ou razão social do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_NOME")]
        [StringLength(40)]
        public string PdcRespFinNome
        {
            get { return _pdcRespFinNome?.Trim(); }
            set { _pdcRespFinNome = Normalize(value, 40); }
        }// PDC_RESP_FIN_NOME Char40

        /// <summary>
        /// Logradouro do endereço do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_END")]
        [StringLength(40)]
        public string PdcRespFinEnd
        {
            get { return _pdcRespFinEnd?.Trim(); }
            set { _pdcRespFinEnd = Normalize(value, 40); }
        }// PDC_RESP_FIN_END Char40

        /// <summary>
        /// Número do endereço do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_END_NUM")]
        [Precision(18, 0)]
        public decimal? PdcRespFinEndNum { get; set; }// PDC_RESP_FIN_END_NUM Numeric18

        /// <summary>
        /// Complemento do endereço do responsável financeiro (sala, apto, bloco, etc.).
        /// </summary>
        [Column("PDC_RESP_FIN_COMPL")]
        [StringLength(40)]
        public string PdcRespFinCompl
        {
            get { return _pdcRespFinCompl?.Trim(); }
            set { _pdcRespFinCompl = Normalize(value, 40); }
        }// PDC_RESP_FIN_COMPL Char40

        /// <summary>
        /// CEP do endereço do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_CEP")]
        [StringLength(9)]
        public string PdcRespFinCep
        {
            get { return _pdcRespFinCep?.Trim(); }
            set { _pdcRespFinCep = Normalize(value, 9); }
        }// PDC_RESP_FIN_CEP Char9

        /// <summary>
        /// E-mail do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_EMAIL")]
        [StringLength(100)]
        public string PdcRespFinEmail
        {
            get { return _pdcRespFinEmail?.Trim(); }
            set { _pdcRespFinEmail = Normalize(value, 100); }
        }// PDC_RESP_FIN_EMAIL Char100

        /// <summary>
        /// Inscrição Municipal do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_INSC_MUN")]
        [StringLength(20)]
        public string PdcRespInscMun
        {
            get { return _pdcRespInscMun?.Trim(); }
            set { _pdcRespInscMun = Normalize(value, 20); }
        }// PDC_RESP_INSC_MUN Char20

        /// <summary>
        /// Telefone principal do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_FONE1")]
        [StringLength(14)]
        public string PdcRespFinFone1
        {
            get { return _pdcRespFinFone1?.Trim(); }
            set { _pdcRespFinFone1 = Normalize(value, 14); }
        }// PDC_RESP_FIN_FONE1 Char14

        /// <summary>
        /// Número do passaporte do responsável financeiro.
        /// </summary>
        [Column("PDC_NUM_PASSAPORTE")]
        [StringLength(10)]
        public string PdcNumPassaporte
        {
            get { return _pdcNumPassaporte?.Trim(); }
            set { _pdcNumPassaporte = Normalize(value, 10); }
        }// PDC_NUM_PASSAPORTE Char10

        /// <summary>
        /// Indicador de nacionalidade brasileira do responsável financeiro. Quando não informado, assume "S".
        /// </summary>
        [Column("PDC_IND_BRASILEIRO")]
        [StringLength(1)]
        public string PdcIndBrasileiro
        {
            // Only a null field yields "S". A stored blank trims to an empty string and is
            // returned as is, not replaced by the default.
            get { return _pdcIndBrasileiro?.Trim() ?? "S"; }
            set { _pdcIndBrasileiro = Normalize(value, 1); }
        }// PDC_IND_BRASILEIRO Char1

        /// <summary>
        /// Tipo do outro documento de identificação do responsável financeiro.
        /// </summary>
        [Column("PDC_OUTRO_DOC_TIPO")]
        [StringLength(5)]
        public string PdcOutroDocTipo
        {
            get { return _pdcOutroDocTipo?.Trim(); }
            // The type and PdcOutroDocNum belong together, but neither setter checks the other, so
            // one can be set without the other.
            set { _pdcOutroDocTipo = Normalize(value, 5); }
        }// PDC_OUTRO_DOC_TIPO Char5

        /// <summary>
        /// Número do outro documento de identificação do responsável financeiro. Usado em conjunto com PDC_OUTRO_DOC_TIPO.
        /// </summary>
        [Column("PDC_OUTRO_DOC_NUM")]
        [StringLength(30)]
        public string PdcOutroDocNum
        {
            get { return _pdcOutroDocNum?.Trim(); }
            // At 30 characters this is wider than the passport column (10), so a long foreign
            // document number belongs here, not in PdcNumPassaporte.
            set { _pdcOutroDocNum = Normalize(value, 30); }
        }// PDC_OUTRO_DOC_NUM Char30

        /// <summary>
        /// Tipo de nacionalidade do responsável financeiro.
        /// </summary>
        [Column("PDC_TIPO_NACIONALIDADE")]
        [StringLength(1)]
        public string PdcTipoNacionalidade
        {
            get { return _pdcTipoNacionalidade?.Trim(); }
            set { _pdcTipoNacionalidade = Normalize(value, 1); }
        }// PDC_TIPO_NACIONALIDADE Char1

        /// <summary>
        /// Indicador de tipo de identificação do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_IND_TIPO")]
        [StringLength(1)]
        public string PdcRespFinIndTipo
        {
            get { return _pdcRespFinIndTipo?.Trim(); }
            set { _pdcRespFinIndTipo = Normalize(value, 1); }
        }// PDC_RESP_FIN_IND_TIPO Char1

        /// <summary>
        /// Indicador alternativo de nacionalidade brasileira do responsável financeiro.
        /// </summary>
        [Column("PDC_RESP_FIN_IND_BRASILEIRO")]
        [StringLength(1)]
        public string PdcRespFinIndBrasileiro
        {
            get { return _pdcRespFinIndBrasileiro?.Trim(); }
            // This is a separate column from PDC_IND_BRASILEIRO and has no "S" default. A null
            // here stays null, and the two indicators are read independently.
            set { _pdcRespFinIndBrasileiro = Normalize(value, 1); }
        }// PDC_RESP_FIN_IND_BRASILEIRO Char1
    }
}
