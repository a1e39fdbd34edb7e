/*
 * Batch send outcome: success and already-exists flags, a Nota list that starts empty, the raw
 * JSON response and the error text.
 */
using System.Text.Json;

namespace WelraTia.Notas.Model
{
    public class ResultadoNotasNacionalEnvio
    {
        public bool Ok { get; set; }
        public bool JaExiste { get; set; }
        public List<Nota> Notas { get; set; } = new List<Nota>();
        public JsonDocument? Response { get; set; }
        public string MensagemErro { get; set; } = string.Empty;
    }
}
