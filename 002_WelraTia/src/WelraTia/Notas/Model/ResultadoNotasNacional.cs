/*
 * Per-note outcome, with the series and number taken from the primary constructor and flags for
 * success and for an already existing note.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class ResultadoNotasNacional(string serie, int numero)
    {
        public bool Ok { get; set; }
        public bool JaExiste { get; set; }
        public string MensagemErro { get; set; } = string.Empty;
        public string Serie { get; set; } = serie;
        public int Numero { get; set; } = numero;
        public JsonDocument? Response { get; set; }
        /// <summary>
        /// JsonIgnore keeps this flag out of JSON, so only in-process code reads or sets it; it
        /// starts false.
        /// </summary>
        [JsonIgnore]
        public bool ConsultaNovamente { get; set; } = false;
    }
}
