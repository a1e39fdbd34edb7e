/*
 * Foreign-trade details of a service: provision mode and link, currency, service value, incentive
 * types, goods-movement type and an MDIC type.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class InfExterior
    {
        public int ModoPrestacao { get; set; }
        public int VinculoPrestacao { get; set; }
        public string? TipoMoeda { get; set; }
        public decimal ValorServicos { get; set; }
        public string? TipoFomentoPrestador { get; set; }
        public string? TipoFomentoTomador { get; set; }
        public int TipoMovimentacaoBens { get; set; }
        /// <summary>
        /// Fixes the JSON name as tipoMDIC regardless of any naming policy applied to the property
        /// name.
        /// </summary>
        [JsonPropertyName("tipoMDIC")]
        public int TipoMdic { get; set; }
    }
}
