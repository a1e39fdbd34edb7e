/*
 * Reads a single BAI row by its integer code. GetColunasSelect aliases each column to a Bai
 * property name, and the same list can be spliced into other queries.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System;
using System.Threading.Tasks;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class BaiMaxDbRepository : ConnectionMaxDbRepository, IBaiMaxDbRepository, IBaiRepository
    {
    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"BAI.BAI_COD AS BaiCod,
          BAI.BAI_CDE_COD AS BaiCdeCod,
          BAI.BAI_NOME AS BaiNome";
      return select;
    }
#endregion

    #region CONSTRUTOR
    public BaiMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
    {
    }
    #endregion

    #region GET BY ...
    /// <summary>
    /// The int code is written straight into the SQL text, so it needs no quoting, unlike the text
    /// lookups in other repositories here.
    /// </summary>
    public async Task<Bai> GetByCodigo (int codigo)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM BAI
                    WHERE BAI_COD = {codigo}"
      ;

      Bai bai = await base.QueryFirstOrDefaultAsync<Bai>(query); 

      return bai;
    }

    #endregion
  }
}
