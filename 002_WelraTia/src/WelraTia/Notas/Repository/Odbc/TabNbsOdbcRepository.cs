/*
 * Supplies the TABNBS column list aliased to TabNbsId and TabNbsCodigo; unlike the TABNBS_ALIQ
 * repository, it runs no SQL itself.
 */
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc
{
    public class TabNbsOdbcRepository() : ITabNbsOdbcRepository
    {
        public string GetColunasSelect()
        {
            return @"TABNBS.TABNBS_ID AS TabNbsId,
          TABNBS.TABNBS_CODIGO AS TabNbsCodigo";
        }
    }
}
