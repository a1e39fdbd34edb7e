/*
 * Service taker sent in the NFS-e. It also carries fields marked JsonIgnore (patient, government
 * entity, operation, person type, recipient and indicator) that never appear in its JSON.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Tomador
    {
        public string? CpfCnpj { get; set; }
        public string? RazaoSocial { get; set; }
        public Endereco? Endereco { get; set; }
        public string? Email { get; set; }
        public string? InscricaoEstadual { get; set; }
        public string? InscricaoMunicipal { get; set; }
        public string? NomeFantasia { get; set; }
        public Telefone? Telefone { get; set; }
        public string? CodigoEstrangeiro { get; set; }
        /// <summary>
        /// From here down every property is JsonIgnore, so System.Text.Json neither writes nor
        /// reads them and they only hold values assigned in code.
        /// </summary>
        [JsonIgnore]
        public bool PacienteResponsavel { get; set; }
        [JsonIgnore]
        public int? TipoEnteGovernamental { get; set; }
        [JsonIgnore]
        public int? TipoOperacao { get; set; }
        [JsonIgnore]
        public string? TipoPessoa { get; set; }
        [JsonIgnore]
        public int PacienteCodigo { get; set; }
        [JsonIgnore]
        public Destinatario? Destinatario { get; set; }
        [JsonIgnore]
        public string? IndicadorOperacao { get; set; }
    }
}
