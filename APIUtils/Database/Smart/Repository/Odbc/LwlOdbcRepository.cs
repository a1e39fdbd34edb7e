/*
 * Inserts an LWL row at once in the scope's ODBC transaction; the row is confirmed only by the
 * inherited Commit.
 */
using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository.Interface;

namespace APIUtils.Database.Smart.Repository.Odbc;

public class LwlOdbcRepository(TransactionContextOdbc ctx) : ConnectionOdbcRepository(ctx), ILwlRepository
{
    public void Add(Lwl tabela)
    {
        ExecuteAsync($@"INSERT INTO LWL (LWL_TABELA, LWL_CHAVE, LWL_B2B_PADRAO, LWL_USR_LOGIN, LWL_MSG)
                    VALUES ({Texto(tabela.LwlTabela)}, {Texto(tabela.LwlChave)}, {Texto(tabela.LwlB2bPadrao)},
                            {Texto(tabela.LwlUsrLogin)}, {Texto(tabela.LwlMsg)})").Wait();
    }

    /// <summary>
    /// Doubles single quotes before quoting the value; null or empty text becomes NULL.
    /// </summary>
    private static string Texto(string? valor) => InsereStringSeNulo(valor?.Replace("'", "''"));
}
