/*
 * One service line of an NFS-e. It bundles the classification codes, ISS, amounts, withholdings,
 * own PIS/COFINS assessment, IBS/CBS block, total taxation and foreign-trade data.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Servico
    {
        public string? Codigo { get; set; }
        public string? Discriminacao { get; set; }
        public string? CodigoTributacao { get; set; }
        public string? CodigoContribuinte { get; set; }
        public string? CodigoNbs { get; set; }
        /// <summary>
        /// JsonIgnore means IdNbs is never read from or written to JSON; only CodigoNbs travels in
        /// the payload.
        /// </summary>
        [JsonIgnore]
        public int? IdNbs { get; set; }
        public string? CodigoServicoNacional { get; set; }
        public string? Cnae { get; set; }
        public ImpostoIss? Iss { get; set; }
        public Valor? Valor { get; set; }
        public Retencao? Retencao { get; set; }
        public ApuracaoPropria? ApuracaoPropria { get; set; }
        public string? ResponsavelRetencao { get; set; }
        public Ibscbs? Ibscbs { get; set; }
        public TributacaoTotal? TributacaoTotal { get; set; }
        public InfExterior? InfExterior { get; set; }
        /// <summary>
        /// Defaults to one unit, so a service built without a quantity still counts once.
        /// </summary>
        public int Quantidade { get; set; } = 1;
    }
}
