/*
 * Request and result shapes for notes. Nota ties a series and number to its NFS-e. The query and
 * send requests both demand a series and number, and the cancellation reason holds a code and
 * text.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Nota
    {
        public string? Serie { get; set; }
        public int Numero { get; set; }
        public NFSe? NFSe { get; set; }
    }

    public class NotaRequestConsulta
    {
        public required string Serie { get; set; }
        public required int Numero { get; set; }
    }

    public class NotaRequestEnvio
    {
        public required string Serie { get; set; }
        public required int Numero { get; set; }
    }

    public class NotaRequestMotivoCancelamento
    {
        public string? Codigo { get; set; }
        public string? Motivo { get; set; }
    }
}
