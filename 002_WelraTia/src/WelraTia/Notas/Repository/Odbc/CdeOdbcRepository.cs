/*
 * Looks up CDE records over ODBC in four ways: by exact name, by exact name with UF, by code, or
 * by partial name with UF. Each lookup returns the first matching row. The exact lookups do not
 * filter on CDE_DEL_LOGICA; only GetLikeByNomeUf excludes rows flagged 'S'.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de CDE (conexão ODBC).
/// </summary>
public class CdeOdbcRepository : ConnectionOdbcRepository, ICdeOdbcRepository
{
    #region "Construtor"
    public CdeOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
    {
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        return @"CDE.CDE_COD AS CdeCod,
          CDE.CDE_NOME AS CdeNome,
          CDE.CDE_UFE_SIGLA AS CdeUfeSigla,
          CDE.CDE_IBGE AS CdeIbge,
          CDE.CDE_PAI_SIGLA AS CdePaiSigla,
          CDE.CDE_DEL_LOGICA AS CdeDelLogica";

    }
    #endregion

    #region "Consultas"
    public async Task<Cde?> GetByNome(string nome)
    {
        // Name and UF values have their single quotes doubled before they are placed inside SQL
        // literals, e.g. X'Y is written as 'X''Y'.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME = '{nome?.Replace("'", "''")}'";

        var ret = await QueryFirstOrDefaultAsync<Cde>(sql);

        return ret;
    }
    public async Task<Cde?> GetByNomeUf(string nome, string uf)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME = '{nome?.Replace("'", "''")}'
                      AND CDE_UFE_SIGLA = '{uf?.Replace("'", "''")}'";

        var ret = await QueryFirstOrDefaultAsync<Cde>(sql);

        return ret;
    }
    public async Task<Cde?> GetByKey(decimal codigo)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_COD = {InsereDecimalSeNulo(codigo)}";

        var ret = await QueryFirstOrDefaultAsync<Cde>(sql);

        return ret;
    }
    public async Task<Cde?> GetLikeByNomeUf(string nome, string uf)
    {
        // The name is wrapped in % wildcards, so "Paulo" also matches longer names that contain
        // it. With several matches the first row the database returns is used, because the SQL has
        // no ORDER BY.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM CDE
                    WHERE CDE_NOME LIKE '%{nome?.Replace("'", "''")}%'
                      AND CDE_UFE_SIGLA = '{uf?.Replace("'", "''")}'
                      AND CDE_DEL_LOGICA <> 'S'";

        var ret = await QueryFirstOrDefaultAsync<Cde>(sql);

        return ret;
    }
    #endregion
}
