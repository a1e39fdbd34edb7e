/*
 * Pairs a series and number with the issued NFS-e number and its verification code.
 */
namespace WelraTia.Notas.Model
{
    public class EmissaoNfx
    {
        public string? Serie { get; set; }
        public int Numero { get; set; }
        public string? NumeroNfse { get; set; }
        public string? CodigoVerificacao { get; set; }
    }
}
