/*
 * Company registration payload. It holds identity and tax-regime flags, contact data, and one
 * settings block per document type. Nfse uses the richer ConfiguracaoNfse, while NF-e, NFC-e,
 * MDF-e, CF-e and NFCom each use ConfiguracaoDemais.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class EmpresaRequest
    {
        /// <summary>
        /// CpfCnpj, RazaoSocial and Email start as empty strings, so they are not null after
        /// construction unless null is assigned.
        /// </summary>
        public string CpfCnpj { get; set; } = string.Empty;
        public string RazaoSocial { get; set; } = string.Empty;
        public string? InscricaoMunicipal { get; set; }
        public string? InscricaoEstadual { get; set; }
        public string? NomeFantasia { get; set; }
        public string? Certificado { get; set; }
        public bool? SimplesNacional { get; set; }
        public int? RegimeTributario { get; set; }
        public int? RegimeTributarioEspecial { get; set; }
        /// <summary>
        /// Nullable but initialised to false, so these two flags read false unless a caller sets
        /// them or assigns null.
        /// </summary>
        public bool? IncentivoFiscal { get; set; } = false;
        public bool? IncentivadorCultural { get; set; } = false;
        public string Email { get; set; } = string.Empty;
        public Endereco? Endereco { get; set; }
        public Telefone? Telefone { get; set; }
        public ConfiguracaoNfse? Nfse { get; set; }
        public ConfiguracaoDemais? Nfe { get; set; }
        public ConfiguracaoDemais? Nfce { get; set; }
        public ConfiguracaoDemais? Mdfe { get; set; }
        public ConfiguracaoDemais? Cfe { get; set; }
        public ConfiguracaoDemais? Nfcom { get; set; }
    }
}
