/*
 * Reduction and effective-rate summary for municipal IBS, state IBS and federal CBS.
 */
namespace WelraTia.Notas.Model
{
    public class Resumo
    {
        public ResumoImposto? IbsMunicipal { get; set; }
        public ResumoImposto? IbsEstadual { get; set; }
        public ResumoImposto? CbsFederal { get; set; }
    }
}
