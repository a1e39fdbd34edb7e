/*
 * One note to send, keyed by a required series and number; EmiteNota starts true and ErrorMessage
 * starts empty.
 */
namespace WelraTia.Notas.Model
{
    public class EnvioNotaNacional
    {
        public bool EmiteNota { get; set; } = true;
        public string ErrorMessage { get; set; } = string.Empty;
        public required string Serie { get; set; }
        public required int Numero { get; set; }
        public NFSe? Nfses { get; set; }
    }
}
