/*
 * Returns only the TABINDOP column list for use inside other queries; no database access happens
 * here.
 */
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class TabIndOpMaxDbRepository : ITabIndOpMaxDbRepository, IMaxDbRepository
    {
        public string GetColunasSelect()
        {
            return @"TABINDOP.TABINDOP_ID AS TabIndOpId,
          TABINDOP.TABINDOP_CODIGO AS TabIndOpCodigo";
        }

    }
}
