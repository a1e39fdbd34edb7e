/*
 * Carries six decimal rates, one per tax named by each property; any rate left unset stays zero.
 */
namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DTOAliquotas
    {
        public decimal Iss { get; set; }
        public decimal Irrf { get; set; }
        public decimal Inss { get; set; }
        public decimal Pis { get; set; }
        public decimal Cofins { get; set; }
        public decimal Csll { get; set; }
    }
}
