/*
 * PIS or COFINS withholding line: CST, optional base, withheld flag, rate and amount.
 */
namespace WelraTia.Notas.Model
{
    public class PisCofins
    {
        public string? Cst { get; set; }
        public decimal? BaseCalculo { get; set; }
        public bool Retido { get; set; }
        public decimal Aliquota { get; set; }
        public decimal Valor { get; set; }
    }
}
