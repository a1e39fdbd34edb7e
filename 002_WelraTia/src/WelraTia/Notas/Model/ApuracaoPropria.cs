/*
 * Groups a shared PIS/COFINS CST and calculation base with separate PIS and COFINS tax amounts.
 */
namespace WelraTia.Notas.Model
{
    public class ApuracaoPropria
    {
        public string? CstPisCofins { get; set; }
        public decimal BaseCalculoPisCofins { get; set; }
        public Impostos? Pis { get; set; }
        public Impostos? Cofins { get; set; }
    }
}
