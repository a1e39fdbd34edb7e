/*
 * Reads PAI rows by sigla and supplies the PAI select list that PacOdbcRepository embeds in its
 * patient query.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="IPaiRepository" />
/// <inheritdoc cref="Interface.IPaiOdbcRepository" />
public class PaiOdbcRepository : ConnectionOdbcRepository, Interface.IPaiOdbcRepository
{
    #region Constructors

    /// <inheritdoc />
    public PaiOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    #endregion

    #region GetColunasSelect

    /// <inheritdoc />
    public string GetColunasSelect()
    {
        // Columns are qualified with PAI, so the enclosing query must use that table name.
        return @"PAI.PAI_SIGLA AS PaiSigla,
          PAI.PAI_CODIGO_BCC AS PaiCodigoBcc,
          PAI.PAI_NOME AS PaiNome";
    }

    #endregion

    #region GetByKey

    /// <inheritdoc />
    public async Task<Pai> GetByKey(string sigla)
    {
        // Single quotes in sigla are doubled inline, as EscapaAspas does elsewhere; a null sigla
        // becomes the empty literal ''.
        var sql = $@"SELECT {GetColunasSelect()}
                    FROM PAI
                    WHERE PAI.PAI_SIGLA = '{sigla?.Replace("'", "''")}'";

        return await QueryFirstOrDefaultAsync<Pai>(sql);
    }

    #endregion
}
