/*
 * Optional reduction percentage and effective rate for one tax sphere.
 */
namespace WelraTia.Notas.Model
{
    public class ResumoImposto
    {
        public decimal? PercentualReducao { get; set; }
        public decimal? AliquotaEfetiva { get; set; }
    }
}
