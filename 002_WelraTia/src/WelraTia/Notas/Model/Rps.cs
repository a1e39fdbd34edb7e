/*
 * RPS competence, issue and due dates, all kept as strings with no parsing here, plus the series
 * and number.
 */
namespace WelraTia.Notas.Model
{
    public class Rps
    {
        public string? Competencia { get; set; }
        public string? DataEmissao { get; set; }
        public string? DataVencimento { get; set; }
        public string? Serie { get; set; }
        public int Numero { get; set; }
    }
}
