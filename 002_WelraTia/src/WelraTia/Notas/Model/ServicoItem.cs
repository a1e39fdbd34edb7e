/*
 * Minimal service entry holding a code and its discrimination text.
 */
namespace WelraTia.Notas.Model
{
    public class ServicoItem
    {
        public string? CodigoServico { get; set; }
        public string? DiscriminacaoServico { get; set; }
    }
}
