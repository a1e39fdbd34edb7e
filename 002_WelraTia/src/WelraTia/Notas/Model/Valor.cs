/*
 * Money amounts of a service. Every field except Juros is required, so each of those six must be
 * set when the object is created.
 */
namespace WelraTia.Notas.Model
{
    public class Valor
    {
        public required decimal Servico { get; set; }
        public decimal Juros { get; set; }
        public required decimal BaseCalculo { get; set; }
        public required decimal Deducoes { get; set; }
        public required decimal DescontoCondicionado { get; set; }
        public required decimal DescontoIncondicionado { get; set; }
        public required decimal Liquido { get; set; }
    }
}
