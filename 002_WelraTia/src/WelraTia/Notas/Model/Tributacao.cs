/*
 * CST and CCT codes, with an optional Regular pair of the same two codes.
 */
namespace WelraTia.Notas.Model
{
    public class Tributacao
    {
        public string? Cst { get; set; }
        public string? Cct { get; set; }
        public Regular? Regular { get; set; }
    }
}
