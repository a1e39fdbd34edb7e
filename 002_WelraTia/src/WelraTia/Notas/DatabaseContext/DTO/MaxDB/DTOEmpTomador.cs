/*
 * Bundles an Emp with its Cde record, plus EmpRenrorio and EmpNfpn parts that may be null.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DTOEmpTomador
    {
        public Emp Emp { get; set; }
        public Cde Cde { get; set; }
        public EmpRenrorio? EmpRenrorio { get; set; }
        public EmpNfpn? EmpNfpn { get; set; }
    }
}
