/*
 * Holds a Pac with its LEFT-JOINed Pdc, Cde and Pai, each of which is null when no match exists.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DTOPacienteTomador
    {
        public Pac Pac { get; set; }
        public Pdc? Pdc { get; set; }
        public Cde? Cde { get; set; }
        public Pai? Pai { get; set; }
    }
}
