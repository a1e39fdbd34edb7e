/*
 * Maps a JSON reply envelope holding a status, a message and raw data, and tells whether the
 * status marks an error.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WelraTia.Common.Rest
{
    public class GalronixResponse
    {
        [JsonPropertyName("_status")]
        public string? Status { get; set; }

        [JsonPropertyName("_mensagem")]
        public string? Mensagem { get; set; }

        [JsonPropertyName("_dados")]
        public JsonDocument? Dados { get; set; }
        /// <summary>
        /// A null status counts as no error; the comparison ignores case.
        /// </summary>
        public bool Erro => Status != null && Status.Equals( "erro", System.StringComparison.InvariantCultureIgnoreCase );
    }
}
