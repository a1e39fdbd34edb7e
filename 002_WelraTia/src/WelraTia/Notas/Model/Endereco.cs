/*
 * Postal address shared by companies, recipients and service takers. The street type and
 * neighbourhood type default to "Avenida" and "Bairro" when not set, and every other part may be
 * null.
 */
using System.Text.Json.Serialization;

namespace WelraTia.Notas.Model
{
    public class Endereco
    {
        public string TipoLogradouro { get; set; } = "Avenida";
        public string? Bairro { get; set; }
        public string TipoBairro { get; set; } = "Bairro";
        public string? Cep { get; set; }
        public string? CodigoCidade { get; set; }
        public string? Estado { get; set; }
        public string? Logradouro { get; set; }
        public string? Numero { get; set; }
        public string? CodigoPais { get; set; }
        public string? Complemento { get; set; }
        public string? DescricaoCidade { get; set; }
        public string? DescricaoPais { get; set; }
    }
}
