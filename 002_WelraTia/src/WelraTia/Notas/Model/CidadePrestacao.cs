/*
 * Identifies the city where a service is provided, by code and description.
 */
namespace WelraTia.Notas.Model
{
    public class CidadePrestacao
    {
        public string? Codigo { get; set; }
        public string? Descricao { get; set; }
    }
}
