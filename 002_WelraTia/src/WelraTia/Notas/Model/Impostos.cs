/*
 * Generic tax entry with a withheld flag and an optional base; Aliquota and Valor must be set at
 * creation.
 */
namespace WelraTia.Notas.Model
{
    public class Impostos
    {
        public bool Retido { get; set; }
        public decimal? BaseCalculo { get; set; }
        public required decimal Aliquota { get; set; }
        public required decimal Valor { get; set; }
    }
}
