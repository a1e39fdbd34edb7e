/*
 * IBS/CBS values of a service: the base, the municipal and state IBS rates and amounts, the CBS
 * rate and amount, plus the taxation codes and a reduction summary. Every field here is nullable.
 */
namespace WelraTia.Notas.Model
{
    public class Valores
    {
        public decimal? BaseCalculo { get; set; }
        public decimal? AliquotaIbsMunicipal { get; set; }
        public decimal? AliquotaIbsEstadual { get; set; }
        public decimal? AliquotaCbs { get; set; }
        public decimal? ValorIbsEstadual { get; set; }
        public decimal? ValorIbsMunicipal { get; set; }
        public decimal? ValorCbs { get; set; }
        public Tributacao? Tributacao { get; set; }
        public Resumo? Resumo { get; set; }
    }
}
