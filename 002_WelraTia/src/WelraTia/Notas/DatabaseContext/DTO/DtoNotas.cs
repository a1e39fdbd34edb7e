/*
 * Bundles one Nfl with its Str, Emp, EmpRenrorio, Cde, Atv and Nfs entities as a single object;
 * any reference left unset stays null.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DtoNotas
    {
        public Nfl Nfl { get; set; }
        public Str Str { get; set; }
        public Emp Emp { get; set; }
        public EmpRenrorio EmpRenrorio { get; set; }
        public Cde Cde { get; set; }
        public Atv Atv { get; set; }
        public Nfs Nfs { get; set; }
    }
}
