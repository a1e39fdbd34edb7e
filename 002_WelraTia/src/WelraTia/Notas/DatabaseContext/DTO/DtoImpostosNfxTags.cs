/*
 * Carries nullable decimal IBS and CBS rates for the Uf, municipal and CBS parts, each given as
 * base, reduction and effective rate, plus the resulting tax values. Because the types are
 * nullable, an absent rate stays null instead of reading as 0.
 */
namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DtoImpostosNfxTags
    {
        public decimal? AliquotaIbsUf { get; set; }

        public decimal? AliquotaReducaoUf { get; set; }

        public decimal? AliquotaEfetivaUf { get; set; }

        // Alíquota Municipal IBS
        public decimal? AliquotaIbsMunicipal { get; set; }

        public decimal? AliquotaReducaoMunicipal { get; set; }

        public decimal? AliquotaEfetivaMunicipal { get; set; }

        // Alíquota CBS
        public decimal? AliquotaCbs { get; set; }

        public decimal? AliquotaReducaoCbs { get; set; }

        public decimal? AliquotaEfetivaCbs { get; set; }

        // Cálculo total do IBS
        public decimal? ValorTotalIbs { get; set; }
        public decimal? ValorIbsUf { get; set; }
        public decimal? ValorMunicipalIbs { get; set; }

        // Cálculo total do CBS
        public decimal? ValorCbs { get; set; }
    }
}
