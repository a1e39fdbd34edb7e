/*
 * Status of a queried NFS-e. It holds the status, protocol and situation, the issued number and
 * verification code, the series and number the note came from, the cancellation state, and a
 * resolution flag read from the JSON key _v1_resolve.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class ConsultaRetorno
    {
        public string? Status { get; set; }
        public string? Protocolo { get; set; }
        public string? Situacao { get; set; }
        public string? MensagemRetorno { get; set; }
        public string? NumeroNfse { get; set; }
        public string? CodigoVerificacao { get; set; }
        public string? RpsSerie { get; set; }
        public string? RpsNumero { get; set; }
        public string? StatusCancelamento { get; set; }
        public string? ProtocoloCancelamento { get; set; }

        /// <summary>
        /// Pins the JSON name to _v1_resolve; without it, System.Text.Json would look for a key
        /// named after the property.
        /// </summary>
        [JsonPropertyName("_v1_resolve")]
        public Resolve? Resolve { get; set; }

    }
}
