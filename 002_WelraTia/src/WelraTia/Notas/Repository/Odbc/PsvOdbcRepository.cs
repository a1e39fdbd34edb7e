/*
 * Looks up a PSV row by CPF and supplies the PSV select list.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="IPsvRepository" />
/// <inheritdoc cref="Interface.IPsvOdbcRepository" />
public class PsvOdbcRepository : ConnectionOdbcRepository, Interface.IPsvOdbcRepository
{
    #region Constructors

    /// <inheritdoc />
    public PsvOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    #endregion

    #region GetColunasSelect

    /// <inheritdoc />
    public string GetColunasSelect()
    {
        // Columns are qualified with the PSV table name; the aliases are the names the columns
        // carry into QueryFirstOrDefaultAsync<Psv>.
        return @"PSV.PSV_COD AS PsvCod,
          PSV.PSV_CPF AS PsvCpf,
          PSV.PSV_NOME AS PsvNome,
          PSV.PSV_END AS PsvEnd,
          PSV.PSV_COMP AS PsvComp,
          PSV.PSV_END_NUM AS PsvEndNum,
          PSV.PSV_CEP AS PsvCep,
          PSV.PSV_EMAIL AS PsvEmail,
          PSV.PSV_FONE1 AS PsvFone1,
          PSV.PSV_IND_BRASILEIRO AS PsvIndBrasileiro,
          PSV.PSV_TIPO_NACIONALIDADE AS PsvTipoNacionalidade,
          PSV.PSV_NUM_PASSAPORTE AS PsvNumPassaporte,
          PSV.PSV_PAIS AS PsvPais";
    }

    #endregion

    #region GetByCpf

    /// <inheritdoc />
    public async Task<Psv> GetByCpf(string cpf)
    {
        // The cpf is compared as given: quotes are doubled but no formatting is removed, so it
        // must be written the way PSV_CPF stores it; a null cpf gives the literal ''.
        var sql = $@"SELECT {GetColunasSelect()}
                    FROM PSV
                    WHERE PSV.PSV_CPF = '{cpf?.Replace("'", "''")}'";

        // Only the first matching row is returned.
        return await QueryFirstOrDefaultAsync<Psv>(sql);
    }

    #endregion
}
