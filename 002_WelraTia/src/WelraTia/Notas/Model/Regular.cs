/*
 * CST and CCT pair nested under Tributacao.Regular.
 */
namespace WelraTia.Notas.Model
{
    public class Regular
    {
        public string? Cst { get; set; }
        public string? Cct { get; set; }
    }
}
