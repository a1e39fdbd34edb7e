/*
 * Supplies only the STR column list. The class derives from no connection base and takes no
 * transaction context, so it runs no queries itself.
 */
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class StrMaxDbRepository : IStrMaxDbRepository, IMaxDbRepository
    {
        public string GetColunasSelect()
        {
            return @"STR.STR_COD AS StrCod,
          STR.STR_NOME AS StrNome,
          STR.STR_EMP_COD AS StrEmpCod,
          STR.STR_PADRAO_PRECO AS StrPadraoPreco,
          STR.STR_TIPO AS StrTipo";
        }
    }
}
