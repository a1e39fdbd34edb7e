/*
 * Holds only the TABNBS column list; with no connection base class, it never runs a query itself.
 */
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class TabNbsMaxDbRepository : ITabNbsMaxDbRepository, IMaxDbRepository
    {
        public string GetColunasSelect()
        {
            return @"TABNBS.TABNBS_ID AS TabNbsId,
          TABNBS.TABNBS_CODIGO AS TabNbsCodigo";
        }

    }
}
