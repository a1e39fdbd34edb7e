using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Cadastro de tomadores (clientes): dados cadastrais, endereço e contato usados para emitir NFSe.
    /// </summary>
    [Table("PAC")]
    [PrimaryKey(nameof(PacReg))]
    public class Pac : ModelBase
    {
        /// <summary>
        /// Backing fields hold whatever Normalize returns. Every getter trims on read, so callers
        /// never see surrounding whitespace, and a null field reads back as null through the
        /// null-conditional operator.
        /// </summary>
        private string _pacProdRural;
        private string _pacInscEst;
        private string _pacFone;
        private string _pacNumCpf;
        private string _pacNome;
        private string _pacEnd;
        private string _pacComp;
        private string _pacCep;
        private string _pacCompExtra;
        private string _pacUf;
        private string _pacEmail;
        private string _pacInscMun;
        private string _pacCid;
        private string _pacPaiEnd;

        /// <summary>
        /// Código interno do registro do cliente (chave primária do cadastro de clientes).
        /// </summary>
        [Column("PAC_REG")]
        public int PacReg { get; set; }// PAC_REG Int4

        /// <summary>
        /// Indica se o cliente é produtor rural.
        /// </summary>
        [Column("PAC_PROD_RURAL")]
        [StringLength(1)]
        public string PacProdRural
        {
            // Trim runs on read only, so an unset flag reads as null, not as an empty string.
            get { return _pacProdRural?.Trim(); }
            // The width passed to Normalize repeats StringLength(1) and the column size. Change
            // all three together, as in every property of this class.
            set { _pacProdRural = Normalize(value, 1); }
        }// PAC_PROD_RURAL Char1

        /// <summary>
        /// Inscrição estadual do cliente.
        /// </summary>
        [Column("PAC_INSC_EST")]
        [StringLength(20)]
        public string PacInscEst
        {
            get { return _pacInscEst?.Trim(); }
            set { _pacInscEst = Normalize(value, 20); }
        }// PAC_INSC_EST Char20

        /// <summary>
        /// Telefone principal do cliente.
        /// </summary>
        [Column("PAC_FONE")]
        [StringLength(14)]
        public string PacFone
        {
            get { return _pacFone?.Trim(); }
            set { _pacFone = Normalize(value, 14); }
        }// PAC_FONE Char14

        /// <summary>
        /// CPF do cliente pessoa física.
        /// </summary>
        [Column("PAC_NUMCPF")]
        [StringLength(12)]
        public string PacNumCpf
        {
            get { return _pacNumCpf?.Trim(); }
            // The width is 12 here, 14 in Psv.PsvCpf and 16 in Pdc.PdcRespFinCpf. A value copied
            // between these tables has to fit the narrower column.
            set { _pacNumCpf = Normalize(value, 12); }
        }// PAC_NUMCPF Char12

        /// <summary>
        /// Nome do cliente (razão social ou nome completo).
        /// </summary>
        [Column("PAC_NOME")]
        [StringLength(100)]
        public string PacNome
        {
            get { return _pacNome?.Trim(); }
            set { _pacNome = Normalize(value, 100); }
        }// PAC_NOME Char100

        /// <summary>
        /// Logradouro do endereço principal do cliente (rua, avenida, praça, etc.).
        /// </summary>
        [Column("PAC_END")]
        [StringLength(100)]
        public string PacEnd
        {
            get { return _pacEnd?.Trim(); }
            set { _pacEnd = Normalize(value, 100); }
        }// PAC_END Char100

        /// <summary>
        /// Número do endereço do cliente.
        /// </summary>
        [Column("PAC_END_NUM")]
        [Precision(10, 0)]
        public decimal? PacEndNum { get; set; }// PAC_END_NUM Numeric10

        /// <summary>
        /// Complemento do endereço do cliente (sala, apartamento, bloco, etc.).
        /// </summary>
        [Column("PAC_COMP")]
        [StringLength(40)]
        public string PacComp
        {
            get { return _pacComp?.Trim(); }
            set { _pacComp = Normalize(value, 40); }
        } // PAC_COMP Char40

        /// <summary>
        /// CEP do endereço principal do cliente.
        /// </summary>
        [Column("PAC_CEP")]
        [StringLength(9)]
        public string PacCep
        {
            get { return _pacCep?.Trim(); }
            // Nine characters fit a CEP with its hyphen: 8 digits plus "-" makes 9.
            set { _pacCep = Normalize(value, 9); }
        }// PAC_CEP Char9

        /// <summary>
        /// Informações adicionais sobre o endereço do cliente.
        /// </summary>
        [Column("PAC_COMP_EXTRA")]
        [StringLength(255)]
        public string PacCompExtra
        {
            get { return _pacCompExtra?.Trim(); }
            set { _pacCompExtra = Normalize(value, 255); }
        }// PAC_COMP_EXTRA Char255

        /// <summary>
        /// Sigla do estado (UF) do endereço do cliente.
        /// </summary>
        [Column("PAC_UF")]
        [StringLength(2)]
        public string PacUf
        {
            get { return _pacUf?.Trim(); }
            set { _pacUf = Normalize(value, 2); }
        }// PAC_UF Char2

        /// <summary>
        /// E-mail do cliente.
        /// </summary>
        [Column("PAC_EMAIL")]
        [StringLength(100)]
        public string PacEmail
        {
            get { return _pacEmail?.Trim(); }
            set { _pacEmail = Normalize(value, 100); }
        }// PAC_EMAIL Char100

        /// <summary>
        /// Inscrição municipal do cliente.
        /// </summary>
        [Column("PAC_INSC_MUN")]
        [StringLength(20)]
        public string PacInscMun
        {
            get { return _pacInscMun?.Trim(); }
            set { _pacInscMun = Normalize(value, 20); }
        }// PAC_INSC_MUN Char20

        /// <summary>
        /// Código numérico da cidade do cliente.
        /// </summary>
        [Column("PAC_CDE_COD")]
        [Precision(6, 0)]
        public decimal? PacCdeCod { get; set; }// PAC_CDE_COD Numeric6

        /// <summary>
        /// Nome da cidade do cliente.
        /// </summary>
        [Column("PAC_CID")]
        [StringLength(30)]
        public string PacCid
        {
            get { return _pacCid?.Trim(); }
            set { _pacCid = Normalize(value, 30); }
        }// PAC_CID Char30

        /// <summary>
        /// País do endereço do cliente.
        /// </summary>
        [Column("PAC_PAI_END")]
        [StringLength(4)]
        public string PacPaiEnd
        {
            get { return _pacPaiEnd?.Trim(); }
            // The width is 4, the same as Pai.PaiSigla and Psv.PsvPais, so one country sigla fits
            // all three.
            set { _pacPaiEnd = Normalize(value, 4); }
        }// PAC_PAI_END Char4
    }
}
