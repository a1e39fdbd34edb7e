using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{

    /// <summary>
    /// Cadastro de clientes de serviço do prestador (destinatários das NFSe).
    /// Armazena dados fiscais: CPF, endereço, contato e nacionalidade.
    /// </summary>
    [Table("PSV")]
    [PrimaryKey(nameof(PsvCod))]
    public class Psv : ModelBase
    {
        /// <summary>
        /// These use the same pattern: the setter passes the column width to Normalize and the
        /// getter trims, with null passing through as null.
        /// </summary>
        private string _psvCpf;
        private string _psvNome;
        private string _psvEnd;
        private string _psvComp;
        private string _psvEndNum;
        private string _psvCep;
        private string _psvEmail;
        private string _psvFone1;
        private string _psvIndBrasileiro;
        private string _psvTipoNacionalidade;
        private string _psvNumPassaporte;
        private string _psvPais;

        /// <summary>
        /// Código único do cliente no cadastro (chave primária).
        /// </summary>
        [Column("PSV_COD")]
        public int PsvCod { get; set; }// PSV_COD Int4

        /// <summary>
        /// CPF ou CNPJ do cliente.
        /// </summary>
        [Column("PSV_CPF")]
        [StringLength(14)]
        public string PsvCpf
        {
            get { return _psvCpf?.Trim(); }
            // The width is 14 and holds a CPF or a CNPJ. That is wider than Pac's 12 and narrower
            // than Pdc's 16.
            set { _psvCpf = Normalize(value, 14); }
        }// PSV_CPF Char14

        /// <summary>
        /// Nome completo (pessoa física) ou razão social (pessoa jurídica) do cliente.
        /// </summary>
        [Column("PSV_NOME")]
        [StringLength(50)]
        public string PsvNome
        {
            get { return _psvNome?.Trim(); }
            set { _psvNome = Normalize(value, 50); }
        }// PSV_NOME Char50

        /// <summary>
        /// Logradouro do endereço principal do cliente (rua, avenida, praça, etc.).
        /// </summary>
        [Column("PSV_END")]
        [StringLength(40)]
        public string PsvEnd
        {
            get { return _psvEnd?.Trim(); }
            set { _psvEnd = Normalize(value, 40); }
        }// PSV_END Char40

        /// <summary>
        /// Complemento do endereço do cliente (sala, apartamento, bloco, etc.).
        /// </summary>
        [Column("PSV_COMP")]
        [StringLength(40)]
        public string PsvComp
        {
            get { return _psvComp?.Trim(); }
            set { _psvComp = Normalize(value, 40); }
        }// PSV_COMP Char40

        /// <summary>
        /// Número do endereço do cliente.
        /// </summary>
        [Column("PSV_END_NUM")]
        [StringLength(5)]
        public string PsvEndNum
        {
            get { return _psvEndNum?.Trim(); }
            // The street number is kept as text of up to 5 characters, unlike the numeric
            // Pac.PacEndNum. A value copied from Pac must be converted and must fit in 5.
            set { _psvEndNum = Normalize(value, 5); }
        }// PSV_END_NUM Char5

        /// <summary>
        /// CEP do endereço principal do cliente.
        /// </summary>
        [Column("PSV_CEP")]
        [StringLength(9)]
        public string PsvCep
        {
            get { return _psvCep?.Trim(); }
            set { _psvCep = Normalize(value, 9); }
        }// PSV_CEP Char9

        /// <summary>
        /// E-mail do cliente.
        /// </summary>
        [Column("PSV_EMAIL")]
        [StringLength(100)]
        public string PsvEmail
        {
            get { return _psvEmail?.Trim(); }
            set { _psvEmail = Normalize(value, 100); }
        }// PSV_EMAIL Char100

        /// <summary>
        /// Telefone principal do cliente.
        /// </summary>
        [Column("PSV_FONE1")]
        [StringLength(14)]
        public string PsvFone1
        {
            get { return _psvFone1?.Trim(); }
            set { _psvFone1 = Normalize(value, 14); }
        }// PSV_FONE1 Char14

        /// <summary>
        /// Indicador de cliente nacional (Brasil) ou estrangeiro.
        /// </summary>
        [Column("PSV_IND_BRASILEIRO")]
        [StringLength(1)]
        public string PsvIndBrasileiro
        {
            get { return _psvIndBrasileiro?.Trim(); }
            // There is no default here, unlike Pdc.PdcIndBrasileiro, which reads null as "S". A
            // null value stays null.
            set { _psvIndBrasileiro = Normalize(value, 1); }
        }// PSV_IND_BRASILEIRO Char1

        /// <summary>
        /// Tipo de nacionalidade do cliente.
        /// </summary>
        [Column("PSV_TIPO_NACIONALIDADE")]
        [StringLength(1)]
        public string PsvTipoNacionalidade
        {
            get { return _psvTipoNacionalidade?.Trim(); }
            set { _psvTipoNacionalidade = Normalize(value, 1); }
        }// PSV_TIPO_NACIONALIDADE Char1

        /// <summary>
        /// Número do passaporte do cliente estrangeiro.
        /// </summary>
        [Column("PSV_NUM_PASSAPORTE")]
        [StringLength(10)]
        public string PsvNumPassaporte
        {
            get { return _psvNumPassaporte?.Trim(); }
            set { _psvNumPassaporte = Normalize(value, 10); }
        }// PSV_NUM_PASSAPORTE Char10

        /// <summary>
        /// País do endereço do cliente.
        /// </summary>
        [Column("PSV_PAIS")]
        [StringLength(4)]
        public string PsvPais
        {
            get { return _psvPais?.Trim(); }
            // The width is 4, the same as Pai.PaiSigla. It is read back trimmed.
            set { _psvPais = Normalize(value, 4); }
        }// PSV_PAIS Char4
    }
}
