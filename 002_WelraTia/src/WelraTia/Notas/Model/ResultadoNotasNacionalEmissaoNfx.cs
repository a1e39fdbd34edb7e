/*
 * Issue outcome per series and number; unlike its sibling results, MensagemErro here has no
 * default and may be null.
 */
namespace WelraTia.Notas.Model
{
    public class ResultadoNotasNacionalEmissaoNfx
    {
        public string? Serie { get; set; }
        public int Numero { get; set; }
        public bool Ok { get; set; }
        public string? MensagemErro { get; set; }
    }
}
