/*
 * Total taxation split by federal, state and municipal sphere, with Fonte kept out of JSON by
 * JsonIgnore.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class TributacaoTotal
    {
        [JsonIgnore]
        public string? Fonte { get; set; }
        public TributacaoTotalImposto? Federal { get; set; }
        public TributacaoTotalImposto? Estadual { get; set; }
        public TributacaoTotalImposto? Municipal { get; set; }
    }
}
