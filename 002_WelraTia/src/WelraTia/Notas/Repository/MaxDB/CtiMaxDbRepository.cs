/*
 * Holds only the column list for CTI's contributor code. It has no connection of its own, and
 * AtvMaxDbRepository splices the list into its ATV-to-CTI join.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class CtiMaxDbRepository : ICtiMaxDbRepository, IMaxDbRepository
    {
    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"CTI.CTI_CODIGO_CONTRIBUINTE AS CtiCodigoContribuinte";
      return select;
    }
#endregion

    #region CONSTRUTOR
    public CtiMaxDbRepository() { }

    #endregion

  }
}
