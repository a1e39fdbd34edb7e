/*
 * Provides only the TABCST column list for other selects; it holds no connection and executes
 * nothing.
 */
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class TabCstMaxDbRepository : ITabCstMaxDbRepository, IMaxDbRepository
    {
        public string GetColunasSelect()
        {
            return @"TABCST.TABCST_ID AS TabCstId,
          TABCST.TABCST_CST AS TabCstCst,
          TABCST.TABCST_CLASSTRIB AS TabCstClassTrib";
        }
    }
}
