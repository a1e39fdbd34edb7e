/*
 * Withholdings of a service: the PIS/COFINS/CSLL withholding type, the PIS and COFINS lines, CSLL
 * with its extra fields, and INSS and IRRF.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Retencao
    {
        public string? TipoRetencaoPisCofinsCSLL { get; set; }
        public PisCofins? Pis { get; set; }
        public PisCofins? Cofins { get; set; }
        public ImpostosCsll? Csll { get; set; }
        public Impostos? Inss { get; set; }
        public Impostos? Irrf { get; set; }
    }
}
