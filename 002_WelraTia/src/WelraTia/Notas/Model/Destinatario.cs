/*
 * Recipient party with an integer indicator, CPF/CNPJ, legal name, address and e-mail, referenced
 * by both Ibscbs and Tomador.
 */
namespace WelraTia.Notas.Model
{
    public class Destinatario
    {
        public int Indicador { get; set; }
        public string? CpfCnpj { get; set; }
        public string? RazaoSocial { get; set; }
        public Endereco? Endereco { get; set; }
        public string? Email { get; set; }
    }
}
