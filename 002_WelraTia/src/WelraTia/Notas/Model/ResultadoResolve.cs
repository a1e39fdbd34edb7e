/*
 * Outcome of a resolve call for one note, with the series and number from the primary constructor,
 * a success flag, an error text and the raw JSON.
 */
using System.Text.Json;

namespace WelraTia.Notas.Model
{
    public class ResultadoResolve(string serie, int numero)
    {
        public bool Ok { get; set; }
        public string Serie { get; set; } = serie;
        public int Numero { get; set; } = numero;
        public string MensagemErro { get; set; } = string.Empty;
        public JsonDocument? Response { get; set; }
    }
}
