/*
 * Resolution status text and success flag nested in ConsultaRetorno.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Resolve
    {
        public string? Status { get; set; }
        public bool Success { get; set; }
    }
}
