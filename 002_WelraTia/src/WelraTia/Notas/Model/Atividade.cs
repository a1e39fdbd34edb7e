/*
 * Plain data carrier for an activity's classification codes (tax, NBS, national service, CNAE,
 * CST, CCT) and its municipal, state and federal reduction percentages, with fields that largely
 * mirror those on Servico.
 */
namespace WelraTia.Notas.Model
{
    public class Atividade
    {
        public string? Codigo { get; set; }
        public string? CodigoTributacao { get; set; }
        public string? CodigoContribuinte { get; set; }
        public string? CodigoNbs { get; set; }
        public int? IdNbs { get; set; }
        public string? CodigoServicoNacional { get; set; }
        public string? Cnae { get; set; }
        public string? CodigoCst { get; set; }
        public string? CodigoCct { get; set; }
        /// <summary>
        /// The reductions are nullable, so an unset percentage stays distinct from an explicit
        /// zero.
        /// </summary>
        public decimal? PercentualReducaoMunicipal { get; set; }
        public decimal? PercentualReducaoEstadual { get; set; }
        public decimal? PercentualReducaoFederal { get; set; }
    }
}
