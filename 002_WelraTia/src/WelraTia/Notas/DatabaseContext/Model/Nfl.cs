/*
 * Maps one row of the NFL table for Entity Framework Core, identified by the pair NflSerie and
 * NflNum. Each text column sits behind a property whose setter passes the value and the column's
 * length to the inherited Normalize and keeps the result in a private field. The getter returns
 * that field trimmed, or null when the field is null. Numeric and date columns declare the
 * precision or nullability the schema needs. The one-character columns ending in Ret read as "N"
 * whenever their field is null.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// The key is composite: a row is identified by series and number together, so the same NflNum
    /// can appear under different series values. The order of the names in PrimaryKey sets the
    /// column order of the key.
    /// </summary>
    [Table("NFL")]
    [PrimaryKey(nameof(NflSerie), nameof(NflNum))]
    public class Nfl : ModelBase
    {
        /// <summary>
        /// The length in StringLength and the length passed to Normalize describe the same column
        /// and must be changed together. The attribute sizes the column in the model, while the
        /// setter hands the same number to Normalize.
        /// </summary>
        [Column("NFL_SERIE")]
        [StringLength(5)]
        public string NflSerie{ 
            // Trimming on read means a value held as "A1   " in this five-character field comes
            // back as "A1". A null field stays null rather than becoming an empty string.
            get => _nflSerie?.Trim(); 
            set => _nflSerie = Normalize(value,5);
        } 
        /// <summary>
        /// Holds whatever Normalize returned. Only the getter trims, so code that reads this field
        /// directly sees the untrimmed value.
        /// </summary>
        private string _nflSerie;

        [Column("NFL_NUM")]
        public int NflNum { get; set; }

        [Column("NFL_RPS_SERIE")]
        [StringLength(5)]
        public string NflRpsSerie {
            get => _nflRpsSerie?.Trim(); 
            set => _nflRpsSerie = Normalize(value, 5);
        }
        private string _nflRpsSerie;

        [Column("NFL_RPS_NUMERO")]
        public int? NflRpsNumero { get; set; }

        [Column("NFL_STR_EMISSOR")]
        [StringLength(3)]
        public string NflStrEmissor {
            get => _nflStrEmissor?.Trim(); 
            set => _nflStrEmissor = Normalize(value, 3);
        }
        private string _nflStrEmissor;

        [Column("NFL_DT_EMISSAO")]
        public DateTime NflDtEmissao { get; set; }

        [Column("NFL_DT_VCTO")]
        public DateTime NflDtVcto { get; set; }

        [Column("NFL_NT_ID")]
        [StringLength(40)]
        public string NflNtId {
            get => _nflNtId?.Trim(); 
            set => _nflNtId = Normalize(value, 40);
        }
        private string _nflNtId;

        [Column("NFL_NT_CANCELAMENTO_PROTOCOLO")]
        [StringLength(50)]
        public string NflNtCancelamentoProtocolo {
            get => _nflNtCancelamentoProtocolo?.Trim(); 
            set => _nflNtCancelamentoProtocolo = Normalize(value, 50);
        }
        private string _nflNtCancelamentoProtocolo;

        [Column("NFL_RPS_STATUS")]
        [StringLength(2)]
        public string NflRpsStatus {
            get => _nflRpsStatus?.Trim(); 
            set => _nflRpsStatus = Normalize(value, 2);
        }
        private string _nflRpsStatus;

        [Column("NFL_RPS_PROTOCOLO")]
        [StringLength(70)]
        public string NflRpsProtocolo {
            get => _nflRpsProtocolo?.Trim(); 
            set => _nflRpsProtocolo = Normalize(value, 70);
        }
        private string _nflRpsProtocolo;

        [Column("NFL_RPS_PROTOCOLO_DTHR")]
        public DateTime? NflRpsProtocoloDthr { get; set; }

        [Column("NFL_RPS_MENSAGEM")]
        [StringLength(400)]
        public string NflRpsMensagem {
            get => _nflRpsMensagem?.Trim(); 
            set => _nflRpsMensagem = Normalize(value, 400);
        }
        private string _nflRpsMensagem;

        [Column("NFL_EMP_COD")]
        public int NflEmpCod { get; set; }

        [Column("NFL_STATUS")]
        [StringLength(1)]
        public string NflStatus {
            get => _nflStatus?.Trim(); 
            set => _nflStatus = Normalize(value, 1);
        }
        private string _nflStatus;

        [Column("NFL_TIPO")]
        [StringLength(3)]
        public string NflTipo {
            get => _nflTipo?.Trim(); 
            set => _nflTipo = Normalize(value, 3);
        }
        private string _nflTipo;

        [Column("NFL_TOMADOR_NOME")]
        [StringLength(40)]
        public string NflTomadorNome {
            get => _nflTomadorNome?.Trim(); 
            set => _nflTomadorNome = Normalize(value, 40);
        }
        private string _nflTomadorNome;

        [Column("NFL_IND_PAC_RESP")]
        [StringLength(1)]
        public string NflIndPacResp {
            get => _nflIndPacResp?.Trim(); 
            set => _nflIndPacResp = Normalize(value, 1);
        }
        private string _nflIndPacResp;

        [Column("NFL_PAC_REG")]
        public int? NflPacReg { get; set; }

        [Column("NFL_TOMADOR_TIPO_DOC")]
        [StringLength(10)]
        public string NflTomadorTipoDoc {
            get => _nflTomadorTipoDoc?.Trim(); 
            set => _nflTomadorTipoDoc = Normalize(value, 10);
        }
        private string _nflTomadorTipoDoc;

        [Column("NFL_TOMADOR_DOC")]
        [StringLength(16)]
        public string NflTomadorDoc {
            get => _nflTomadorDoc?.Trim(); 
            set => _nflTomadorDoc = Normalize(value, 16);
        }
        private string _nflTomadorDoc;

        [Column("NFL_TOMADOR_INSC_MUNIC")]
        [StringLength(20)]
        public string NflTomadorInscMunic {
            get => _nflTomadorInscMunic?.Trim(); 
            set => _nflTomadorInscMunic = Normalize(value, 20);
        }
        private string _nflTomadorInscMunic;

        [Column("NFL_TOMADOR_INSC_EST")]
        [StringLength(20)]
        public string NflTomadorInscEst {
            get => _nflTomadorInscEst?.Trim(); 
            set => _nflTomadorInscEst = Normalize(value, 20);
        }
        private string _nflTomadorInscEst;

        [Column("NFL_TOMADOR_TELEFONE")]
        [StringLength(14)]
        public string NflTomadorTelefone {
            get => _nflTomadorTelefone?.Trim(); 
            set => _nflTomadorTelefone = Normalize(value, 14);
        }
        private string _nflTomadorTelefone;

        [Column("NFL_TOMADOR_EMAIL")]
        [StringLength(100)]
        public string NflTomadorEmail {
            get => _nflTomadorEmail?.Trim(); 
            set => _nflTomadorEmail = Normalize(value, 100);
        }
        private string _nflTomadorEmail;

        [Column("NFL_TOMADOR_END")]
        [StringLength(100)]
        public string NflTomadorEnd {
            get => _nflTomadorEnd?.Trim(); 
            set => _nflTomadorEnd = Normalize(value, 100);
        }
        private string _nflTomadorEnd;

        [Column("NFL_TOMADOR_END_NUM")]
        [StringLength(10)]
        public string NflTomadorEndNum {
            get => _nflTomadorEndNum?.Trim(); 
            set => _nflTomadorEndNum = Normalize(value, 10);
        }
        private string _nflTomadorEndNum;

        [Column("NFL_TOMADOR_BAIRRO")]
        [StringLength(40)]
        public string NflTomadorBairro {
            get => _nflTomadorBairro?.Trim(); 
            set => _nflTomadorBairro = Normalize(value, 40);
        }
        private string _nflTomadorBairro;

        [Column("NFL_TOMADOR_END_COMPL")]
        [StringLength(50)]
        public string NflTomadorEndCompl {
            get => _nflTomadorEndCompl?.Trim(); 
            set => _nflTomadorEndCompl = Normalize(value, 50);
        }
        private string _nflTomadorEndCompl;

        [Column("NFL_TOMADOR_CEP")]
        [StringLength(9)]
        public string NflTomadorCep {
            get => _nflTomadorCep?.Trim(); 
            set => _nflTomadorCep = Normalize(value, 9);
        }
        private string _nflTomadorCep;

        [Column("NFL_TOMADOR_CIDADE")]
        [StringLength(50)]
        public string NflTomadorCidade {
            get => _nflTomadorCidade?.Trim(); 
            set => _nflTomadorCidade = Normalize(value, 50);
        }
        private string _nflTomadorCidade;

        [Column("NFL_TOMADOR_UF")]
        [StringLength(2)]
        public string NflTomadorUf {
            get => _nflTomadorUf?.Trim(); 
            set => _nflTomadorUf = Normalize(value, 2);
        }
        private string _nflTomadorUf;

        [Column("NFL_NT_DATAHORA_ENVIO")]
        public DateTime? NflNtDatahoraEnvio { get; set; }

        [Column("NFL_VALOR")]
        [Precision(14, 4)]
        public decimal NflValor { get; set; }

        [Column("NFL_DESCONTO_INCONDICIONAL")]
        [Precision(14, 4)]
        public decimal NflDescontoIncondicional { get; set; }

        [Column("NFL_DESCONTO")]
        [Precision(14, 4)]
        public decimal NflDesconto { get; set; }

        [Column("NFL_IMP_PIS")]
        [Precision(10, 2)]
        public decimal? NflImpPis { get; set; }

        [Column("NFL_IMP_PIS_RET")]
        [StringLength(1)]
        public string NflImpPisRet {
            // The ?? only applies when the field is null. A stored single space trims to "", which
            // is not null, so the getter returns "" rather than "N".
            get => _nflImpPisRet?.Trim() ?? "N"; 
            set => _nflImpPisRet = Normalize(value, 1);
        }
        private string _nflImpPisRet;

        [Column("NFL_IMP_COFINS")]
        [Precision(10, 2)]
        public decimal? NflImpCofins { get; set; }

        [Column("NFL_IMP_COFINS_RET")]
        [StringLength(1)]
        public string NflImpCofinsRet {
            get => _nflImpCofinsRet?.Trim() ?? "N"; 
            set => _nflImpCofinsRet = Normalize(value, 1);
        }
        private string _nflImpCofinsRet;

        [Column("NFL_IMP_CSSL_RET")]
        [StringLength(1)]
        public string NflImpCsslRet {
            get => _nflImpCsslRet?.Trim() ?? "N"; 
            set => _nflImpCsslRet = Normalize(value, 1);
        }
        private string _nflImpCsslRet;

        [Column("NFL_IMP_CSSL")]
        [Precision(10, 2)]
        public decimal? NflImpCssl { get; set; }

        [Column("NFL_IMP_INSS")]
        [Precision(14, 4)]
        public decimal? NflImpInss { get; set; }

        [Column("NFL_IMP_INSS_RET")]
        [StringLength(1)]
        public string NflImpInssRet {
            get => _nflImpInssRet?.Trim() ?? "N"; 
            set => _nflImpInssRet = Normalize(value, 1);
        }
        private string _nflImpInssRet;

        [Column("NFL_IMP_IRRF")]
        [Precision(10, 2)]
        public decimal? NflImpIrrf { get; set; }

        [Column("NFL_IMP_IRRF_RET")]
        [StringLength(1)]
        public string NflImpIrrfRet {
            get => _nflImpIrrfRet?.Trim() ?? "N"; 
            set => _nflImpIrrfRet = Normalize(value, 1);
        }
        private string _nflImpIrrfRet;

        [Column("NFL_ISS_RET")]
        [StringLength(1)]
        public string NflIssRet {
            get => _nflIssRet?.Trim() ?? "N"; 
            set => _nflIssRet = Normalize(value, 1);
        }
        private string _nflIssRet;

        [Column("NFL_ISS")]
        [Precision(13, 5)]
        public decimal? NflIss { get; set; }

        [Column("NFL_CTI_ITEM_SERV")]
        [StringLength(7)]
        public string NflCtiItemServ {
            get => _nflCtiItemServ?.Trim(); 
            set => _nflCtiItemServ = Normalize(value, 7);
        }
        private string _nflCtiItemServ;

        [Column("NFL_CTI_COD_TRIB")]
        [StringLength(30)]
        public string NflCtiCodTrib {
            get => _nflCtiCodTrib?.Trim(); 
            set => _nflCtiCodTrib = Normalize(value, 30);
        }
        private string _nflCtiCodTrib;

        [Column("NFL_ATV_COD")]
        [StringLength(10)]
        public string NflAtvCod {
            get => _nflAtvCod?.Trim(); 
            // Here Normalize receives a third argument, true, as it does for the two login
            // columns. Whatever that flag changes happens inside Normalize, so keep it when
            // copying this pattern.
            set => _nflAtvCod = Normalize(value, 10, true);
        }
        private string _nflAtvCod;

        [Column("NFL_OBS")]
        [StringLength(400)]
        public string NflObs {
            get => _nflObs?.Trim(); 
            set => _nflObs = Normalize(value, 400);
        }
        private string _nflObs;

        [Column("NFL_IMPOSTOS")]
        [Precision(14, 4)]
        public decimal NflImpostos { get; set; }

        [Column("NFL_IMPOSTOS_RET")]
        [StringLength(1)]
        public string NflImpostosRet {
            get => _nflImpostosRet?.Trim() ?? "N"; 
            set => _nflImpostosRet = Normalize(value, 1);
        }
        private string _nflImpostosRet;

        [Column("NFL_JUROS_MULTA")]
        [Precision(14, 4)]
        public decimal NflJurosMulta { get; set; }

        [Column("NFL_USR_LOGIN")]
        [StringLength(10)]
        public string NflUsrLogin {
            get => _nflUsrLogin?.Trim(); 
            // Passes true to Normalize like NflAtvCod and NflUsrLoginCanc; the other text columns
            // use the two-argument form.
            set => _nflUsrLogin = Normalize(value, 10, true);
        }
        private string _nflUsrLogin;

        [Column("NFL_RPS_REAPROVEITAR")]
        [StringLength(1)]
        public string NflRpsReaproveitar {
            get => _nflRpsReaproveitar?.Trim(); 
            // One character with no fallback, unlike the Ret columns, so a null field reads as
            // null here.
            set => _nflRpsReaproveitar = Normalize(value, 1);
        }
        private string _nflRpsReaproveitar;

        [Column("NFL_DTHR_CANC")]
        public DateTime? NflDthrCanc { get; set; }

        [Column("NFL_USR_LOGIN_CANC")]
        [StringLength(10)]
        public string NflUsrLoginCanc {
            get => _nflUsrLoginCanc?.Trim(); 
            // Uses the same three-argument Normalize call as NflUsrLogin, keeping the two login
            // columns handled alike.
            set => _nflUsrLoginCanc = Normalize(value, 10, true);
        }
        private string _nflUsrLoginCanc;

        [Column("NFL_NT_STATUS_UPLOAD")]
        public int? NflNtStatusUpload { get; set; }

        [Column("NFL_MOTIVO_CANC")]
        [StringLength(40)]
        public string NflMotivoCanc {
            get => _nflMotivoCanc?.Trim(); 
            set => _nflMotivoCanc = Normalize(value, 40);
        }
        private string _nflMotivoCanc;

        [Column("NFL_CANC_MOT_COD")]
        [StringLength(5)]
        public string NflCancMotCod {
            get => _nflCancMotCod?.Trim(); 
            // The last text column follows the same Normalize and trim pattern with length 5.
            set => _nflCancMotCod = Normalize(value, 5);
        }
        private string _nflCancMotCod;
    }
}
