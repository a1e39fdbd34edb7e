/*
 * ISS tax of a service. TipoTributacao, Aliquota and Valor are required, so every object
 * initializer must set them.
 */
namespace WelraTia.Notas.Model
{
    public class ImpostoIss
    {
        public required int TipoTributacao { get; set; }
        public int TipoRetencao { get; set; }
        public int? TipoImunidade { get; set; }
        public bool Retido { get; set; }
        public required decimal Aliquota { get; set; }
        public required decimal Valor { get; set; }
    }
}
