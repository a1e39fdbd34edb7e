/*
 * Combines an Mte with its Cde and Pai records and an optional responsible Pac.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DTOMteTomador
    {
        public Mte Mte { get; set; }
        public Cde Cde { get; set; }
        public Pai Pai { get; set; }
        public Pac? PacResponsavel { get; set; }
    }
}
