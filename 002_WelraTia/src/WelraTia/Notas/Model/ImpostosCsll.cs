/*
 * CSLL entry shaped like Impostos, plus PIS, COFINS and CSLL withheld amounts.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class ImpostosCsll
    {
        public bool Retido { get; set; }
        public decimal? BaseCalculo { get; set; }
        public required decimal Aliquota { get; set; }
        public required decimal Valor { get; set; }
        /// <summary>
        /// JsonIgnore makes System.Text.Json neither write nor read these three, so they only hold
        /// values set in code.
        /// </summary>
        [JsonIgnore]
        public decimal? PisRetido { get; set; }
        [JsonIgnore]
        public decimal? CofinsRetido { get; set; }
        [JsonIgnore]
        public decimal? CsllRetido { get; set; }
    }
}
