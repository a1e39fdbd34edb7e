/*
 * Service provider identified only by CPF/CNPJ.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Prestador
    {
        public string? CpfCnpj { get; set; }
    }
}
