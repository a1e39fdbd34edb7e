/*
 * IBS/CBS block of a service: operation and government-entity codes, the municipality of
 * incidence, an optional recipient, and the computed Valores, plus the NFS-e purpose code and
 * operation indicator.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Ibscbs
    {
        public int? OperacaoPessoal { get; set; }
        public string? CodigoOperacao { get; set; }
        public string? MunicipioIncidenciaIbsCbs { get; set; }
        public int? TipoOperacao { get; set; }
        public int? TipoEnteGovernamental { get; set; }
        public Destinatario? Destinatario { get; set; }
        public Valores? Valores { get; set; }
        public int FinalidadeNFSe { get; set; }
        public bool IndicadorOperacao { get; set; }
    }
}
