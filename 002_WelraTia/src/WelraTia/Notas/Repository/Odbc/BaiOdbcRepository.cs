/*
 * Reads a single BAI record by its numeric code over the base class's ODBC connection, selecting
 * the columns listed by GetColunasSelect.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de BAI (conexão ODBC).
/// </summary>
public class BaiOdbcRepository : ConnectionOdbcRepository, IBaiOdbcRepository
{
    #region "Construtor"
    public BaiOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
    {
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        return @"BAI.BAI_COD AS BaiCod,
          BAI.BAI_CDE_COD AS BaiCdeCod,
          BAI.BAI_NOME AS BaiNome";

    }
    #endregion

    #region "Consultas"
    public async Task<Bai?> GetByCodigo(int codigo)
    {
        // The int code goes straight into the SQL with no quoting, and the nullable result covers
        // the case where no row has that code.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM BAI
                    WHERE BAI_COD = {codigo}";

        var ret = await QueryFirstOrDefaultAsync<Bai>(sql);

        return ret;
    }
    #endregion
}
