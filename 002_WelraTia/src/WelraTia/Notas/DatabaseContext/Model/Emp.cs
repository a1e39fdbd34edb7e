/*
 * Maps one row of the EMP table to an entity keyed by EmpCod, using EF Core and data-annotation
 * attributes. Each string column is backed by a private field: the setter passes the incoming
 * value and the column's declared length to the inherited Normalize, and the getter returns the
 * stored text trimmed of surrounding whitespace, or null when the field is null. Numeric columns
 * are plain auto-properties whose database precision and scale are fixed by Precision attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using APIUtils;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// EmpCod alone identifies a row; as a single int key, EF Core by convention treats it as
    /// generated by the database on insert unless the model is configured otherwise.
    /// </summary>
    [Table("EMP")]
    [PrimaryKey(nameof(EmpCod))]
    public class Emp : ModelBase
    {
        public const string StatusAtivo = "A";

        /// <summary>
        /// These fields hold whatever Normalize returned; only the matching getters trim, so code
        /// inside the class that reads a field directly sees the untrimmed text.
        /// </summary>
        private string _empNomeFantasia;
        private string _empRazSoc;
        private string _empCgc;
        private string _empFisJur;
        private string _empEnd;
        private string _empEndNum;
        private string _empEndComp;
        private string _empCep;
        private string _empEmail;
        private string _empEndTpLog;
        private string _empComp;
        private string _empFone;
        private string _empNfeItemServico;
        private string _empInscMun;
        private string _empInscEst;
        private string _empOptanteSimples;
        private string _empIncentivadorCultural;
        private string _empEndComplemento;
        private string _empRazSocExtendida;
        private string _empCnae;
        private string _empNfeCodTributacao;

        /// <summary>
        /// A plain int key, so it can never be null and is 0 on a freshly created instance.
        /// </summary>
        [Column("EMP_COD")]
        public int EmpCod { get; set; }

        [Column("EMP_NOME_FANTASIA")]
        [StringLength(100)]
        public string EmpNomeFantasia 
        {
            // A stored "ACME   " reads back as "ACME"; a null field stays null because of the ?.
            // operator, so callers must still handle null.
            get => _empNomeFantasia?.Trim();
            // The length passed to Normalize is the same 100 given to StringLength; a new or
            // resized string column needs both numbers kept in step.
            set => _empNomeFantasia = Normalize(value, 100);
        }
        
        [Column("EMP_RAZ_SOC")]
        [StringLength(100)]
        public string EmpRazSoc 
        {
            get => _empRazSoc?.Trim();
            set => _empRazSoc = Normalize(value, 100);
        }

        [Column("EMP_CGC")]
        [StringLength(16)]
        public string EmpCgc
        {
            get => _empCgc?.Trim();
            set => _empCgc = Normalize(value, 16);
        }
        
        /// <summary>
        /// StringLength(1) columns hold a single character, and Normalize receives the same length
        /// of 1.
        /// </summary>
        [Column("EMP_FIS_JUR")]
        [StringLength(1)]
        public string EmpFisJur 
        {
            get => _empFisJur?.Trim();
            set => _empFisJur = Normalize(value, 1);
        }
        
        /// <summary>
        /// Precision(13,5) allows 13 digits in all, 5 after the decimal point, so up to
        /// 99999999.99999; the other tax defaults below use (10,2), that is up to 99999999.99.
        /// </summary>
        [Column("EMP_ISS_PADRAO")]
        [Precision(13,5)]
        public decimal? EmpIssPadrao { get; set; }
        
        [Column("EMP_INSS_PADRAO")]
        [Precision(10,2)]
        public decimal? EmpInssPadrao { get; set; }
        
        [Column("EMP_IRRF_PADRAO")]
        [Precision(10,2)]
        public decimal? EmpIrrfPadrao { get; set; }
        
        [Column("EMP_PIS_PADRAO")]
        [Precision(10,2)]
        public decimal? EmpPisPadrao { get; set; }
        
        [Column("EMP_COFINS_PADRAO")]
        [Precision(10,2)]
        public decimal? EmpCofinsPadrao { get; set; }
        
        [Column("EMP_CSSL_PADRAO")]
        [Precision(10,2)]
        public decimal? EmpCsslPadrao { get; set; }
        
        [Column("EMP_END")]
        [StringLength(40)]
        public string EmpEnd 
        {
            get => _empEnd?.Trim();
            set => _empEnd = Normalize(value, 40);
        }
        
        [Column("EMP_END_NUM")]
        [StringLength(10)]
        public string EmpEndNum 
        {
            get => _empEndNum?.Trim();
            set => _empEndNum = Normalize(value, 10);
        }
        
        [Column("EMP_END_COMP")]
        [StringLength(60)]
        public string EmpEndComp 
        {
            get => _empEndComp?.Trim();
            set => _empEndComp = Normalize(value, 60);
        }
        
        [Column("EMP_CEP")]
        [StringLength(9)]
        public string EmpCep 
        {
            get => _empCep?.Trim();
            set => _empCep = Normalize(value, 9);
        }
        
        [Column("EMP_EMAIL")]
        [StringLength(255)]
        public string EmpEmail 
        {
            get => _empEmail?.Trim();
            set => _empEmail = Normalize(value, 255);
        }
        
        [Column("EMP_END_TP_LOG")]
        [StringLength(3)]
        public string EmpEndTpLog 
        {
            get => _empEndTpLog?.Trim();
            set => _empEndTpLog = Normalize(value, 3);
        }
        
        /// <summary>
        /// Precision(6,0) keeps this a whole number of at most six digits even though it is typed
        /// decimal; null means no value.
        /// </summary>
        [Column("EMP_CDE_COD")]
        [Precision(6,0)]
        public decimal? EmpCdeCod { get; set; }
        
        [Column("EMP_COMP")]
        [StringLength(40)]
        public string EmpComp 
        {
            get => _empComp?.Trim();
            set => _empComp = Normalize(value, 40);
        }
        
        [Column("EMP_FONE")]
        [StringLength(14)]
        public string EmpFone 
        {
            get => _empFone?.Trim();
            set => _empFone = Normalize(value, 14);
        }
        
        [Column("EMP_NFE_ITEM_SERVICO")]
        [StringLength(30)]
        public string EmpNfeItemServico 
        {
            get => _empNfeItemServico?.Trim();
            set => _empNfeItemServico = Normalize(value, 30);
        }
        
        [Column("EMP_INSC_MUN")]
        [StringLength(20)]
        public string EmpInscMun 
        {
            get => _empInscMun?.Trim();
            set => _empInscMun = Normalize(value, 20);
        }
        
        [Column("EMP_INSC_EST")]
        [StringLength(20)]
        public string EmpInscEst 
        {
            get => _empInscEst?.Trim();
            set => _empInscEst = Normalize(value, 20);
        }
        
        [Column("EMP_OPTANTE_SIMPLES")]
        [StringLength(1)]
        public string EmpOptanteSimples
        {
            get => _empOptanteSimples?.Trim();
            set => _empOptanteSimples = Normalize(value, 1);
        }
        
        [Column("EMP_INCENTIVADOR_CULTURAL")]
        [StringLength(1)]
        public string EmpIncentivadorCultural 
        {
            get => _empIncentivadorCultural?.Trim();
            set => _empIncentivadorCultural = Normalize(value, 1);
        }
        
        [Column("EMP_END_COMPLEMENTO")]
        [StringLength(255)]
        public string EmpEndComplemento 
        {
            get => _empEndComplemento?.Trim();
            set => _empEndComplemento = Normalize(value, 255);
        }
        
        [Column("EMP_RAZ_SOC_EXTENDIDA")]
        [StringLength(255)]
        public string EmpRazSocExtendida 
        {
            get => _empRazSocExtendida?.Trim();
            set => _empRazSocExtendida = Normalize(value, 255);
        }
        
        [Column("EMP_CNAE")]
        [StringLength(10)]
        public string EmpCnae 
        {
            get => _empCnae?.Trim();
            set => _empCnae = Normalize(value, 10);
        }
        
        /// <summary>
        /// Follows the same pattern as every other string column here: Normalize on write and trim
        /// on read, with a 30-character limit.
        /// </summary>
        [Column("EMP_NFE_COD_TRIBUTACAO")]
        [StringLength(30)]
        public string EmpNfeCodTributacao 
        {
            get => _empNfeCodTributacao?.Trim();
            set => _empNfeCodTributacao = Normalize(value, 30);
        }
    } // Emp
}
