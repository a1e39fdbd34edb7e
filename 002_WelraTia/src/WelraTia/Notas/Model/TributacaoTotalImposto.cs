/*
 * Total tax for one sphere as an amount and a percentage, both optional.
 */
namespace WelraTia.Notas.Model
{
    public class TributacaoTotalImposto
    {
        public decimal? Valor { get; set; }
        public decimal? ValorPercentual { get; set; }
    }
}
