/*
 * Outcome of a company call: success flag, raw JSON response, and an error message that starts
 * empty.
 */
using System.Text.Json;

namespace WelraTia.Notas.Model
{
    public class ResultadoEmpresa
    {
        public bool Ok { get; set; }
        public JsonDocument? Response { get; set; }
        public string MensagemErro { get; set; } = string.Empty;
    }
}
