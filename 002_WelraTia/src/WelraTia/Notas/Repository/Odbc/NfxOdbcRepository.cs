/*
 * Keeps one NFX row per NFL serie and number and reads, inserts, updates and deletes it through
 * interpolated SQL on the base ODBC connection. The pair NFX_NFL_SERIE and NFX_NFL_NUM is the key
 * in FindByKey, Update and Delete, and Update leaves it unchanged. Text goes through EscapaAspas
 * inside quoted literals, decimals through the base helper InsereDecimalSeNulo, and the
 * registration time through a fixed format string. Each write method blocks on ExecuteAsync, so
 * the statement has run before it returns.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="INfxRepository" />
/// <inheritdoc cref="Interface.INfxOdbcRepository" />
public class NfxOdbcRepository : ConnectionOdbcRepository, Interface.INfxOdbcRepository
{
    #region Constructors

    /// <inheritdoc />
    public NfxOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    #endregion

    /// <inheritdoc />
    public string GetColunasSelect()
    {
        // NFX_XML and NFX_PDF are read here but written by neither Add nor Update.
        return @"NFX.NFX_NFL_SERIE AS NfxNflSerie,
          NFX.NFX_NFL_NUM AS NfxNflNum,
          NFX.NFX_DTHR_REG AS NfxDthrReg,
          NFX.NFX_NUMERO AS NfxNumero,
          NFX.NFX_CODIGO_VERIFICACAO AS NfxCodigoVerificacao,
          NFX.NFX_ALIQ_IBS_UF AS NfxAliqIbsUf,
          NFX.NFX_ALIQ_RED_UF AS NfxAliqRedUf,
          NFX.NFX_ALIQ_EF_UF AS NfxAliqEfUf,
          NFX.NFX_ALIQ_IBS_MUN AS NfxAliqIbsMun,
          NFX.NFX_ALIQ_RED_MUN AS NfxAliqRedMun,
          NFX.NFX_ALIQ_EF_MUN AS NfxAliqEfMun,
          NFX.NFX_ALIQ_CBS AS NfxAliqCbs,
          NFX.NFX_ALIQ_RED_CBS AS NfxAliqRedCbs,
          NFX.NFX_ALIQ_EF_CBS AS NfxAliqEfCbs,
          NFX.NFX_VALOR_IBS_TOT AS NfxValorIbsTot,
          NFX.NFX_VALOR_IBS_UF AS NfxValorIbsUf,
          NFX.NFX_VALOR_IBS_MUN AS NfxValorIbsMun,
          NFX.NFX_VALOR_CBS AS NfxValorCbs,
          NFX.NFX_XML AS NfxXml,
          NFX.NFX_PDF AS NfxPdf";
    }

    /// <inheritdoc />
    public async Task<Nfx> FindByKey(string serie, int numero)
    {
        // The filter uses the same two columns that Update and Delete treat as the key.
        var sql = $@"SELECT {GetColunasSelect()}
                FROM NFX
                WHERE NFX.NFX_NFL_SERIE = '{EscapaAspas(serie)}'
                  AND NFX.NFX_NFL_NUM = {numero}";

        // Only the first row is taken, even if the query yields more.
        return await QueryFirstOrDefaultAsync<Nfx>(sql);
    }

    public void Add(Nfx tabela)
    {
        // Eighteen columns are listed and eighteen values follow in the same order, so a new
        // column must go at the same position in both lists. Text values sit inside quotes written
        // here, while InsereDecimalSeNulo output is placed bare and must be a complete SQL value.
        // The time format stops at seconds, so any fraction of a second is not stored.
        var sql = $@"INSERT INTO NFX (NFX_NFL_SERIE,
                                      NFX_NFL_NUM,
                                      NFX_DTHR_REG,
                                      NFX_NUMERO,
                                      NFX_CODIGO_VERIFICACAO,
                                      NFX_ALIQ_IBS_UF,
                                      NFX_ALIQ_RED_UF,
                                      NFX_ALIQ_EF_UF,
                                      NFX_ALIQ_IBS_MUN,
                                      NFX_ALIQ_RED_MUN,
                                      NFX_ALIQ_EF_MUN,
                                      NFX_ALIQ_CBS,
                                      NFX_ALIQ_RED_CBS,
                                      NFX_ALIQ_EF_CBS,
                                      NFX_VALOR_IBS_TOT,
                                      NFX_VALOR_IBS_UF,
                                      NFX_VALOR_IBS_MUN,
                                      NFX_VALOR_CBS)
                    VALUES ('{EscapaAspas(tabela.NfxNflSerie)}',
                            {tabela.NfxNflNum},
                            '{tabela.NfxDthrReg:yyyy-MM-dd HH:mm:ss}',
                            '{EscapaAspas(tabela.NfxNumero)}',
                            '{EscapaAspas(tabela.NfxCodigoVerificacao)}',
                            {InsereDecimalSeNulo(tabela.NfxAliqIbsUf)},
                            {InsereDecimalSeNulo(tabela.NfxAliqRedUf)},
                            {InsereDecimalSeNulo(tabela.NfxAliqEfUf)},
                            {InsereDecimalSeNulo(tabela.NfxAliqIbsMun)},
                            {InsereDecimalSeNulo(tabela.NfxAliqRedMun)},
                            {InsereDecimalSeNulo(tabela.NfxAliqEfMun)},
                            {InsereDecimalSeNulo(tabela.NfxAliqCbs)},
                            {InsereDecimalSeNulo(tabela.NfxAliqRedCbs)},
                            {InsereDecimalSeNulo(tabela.NfxAliqEfCbs)},
                            {InsereDecimalSeNulo(tabela.NfxValorIbsTot)},
                            {InsereDecimalSeNulo(tabela.NfxValorIbsUf)},
                            {InsereDecimalSeNulo(tabela.NfxValorIbsMun)},
                            {InsereDecimalSeNulo(tabela.NfxValorCbs)})";

        // Wait blocks the caller until the statement has run; a failure surfaces as an
        // AggregateException wrapping the database error.
        ExecuteAsync(sql).Wait();
    }

    public void Update(Nfx tabela)
    {
        // Every non-key column except NFX_XML and NFX_PDF is overwritten from tabela, so a partly
        // filled Nfx replaces the stored values with its own; the time again loses any fraction of
        // a second.
        var sql = $@"UPDATE NFX
                    SET NFX_DTHR_REG = '{tabela.NfxDthrReg:yyyy-MM-dd HH:mm:ss}',
                        NFX_NUMERO = '{EscapaAspas(tabela.NfxNumero)}',
                        NFX_CODIGO_VERIFICACAO = '{EscapaAspas(tabela.NfxCodigoVerificacao)}',
                        NFX_ALIQ_IBS_UF = {InsereDecimalSeNulo(tabela.NfxAliqIbsUf)},
                        NFX_ALIQ_RED_UF = {InsereDecimalSeNulo(tabela.NfxAliqRedUf)},
                        NFX_ALIQ_EF_UF = {InsereDecimalSeNulo(tabela.NfxAliqEfUf)},
                        NFX_ALIQ_IBS_MUN = {InsereDecimalSeNulo(tabela.NfxAliqIbsMun)},
                        NFX_ALIQ_RED_MUN = {InsereDecimalSeNulo(tabela.NfxAliqRedMun)},
                        NFX_ALIQ_EF_MUN = {InsereDecimalSeNulo(tabela.NfxAliqEfMun)},
                        NFX_ALIQ_CBS = {InsereDecimalSeNulo(tabela.NfxAliqCbs)},
                        NFX_ALIQ_RED_CBS = {InsereDecimalSeNulo(tabela.NfxAliqRedCbs)},
                        NFX_ALIQ_EF_CBS = {InsereDecimalSeNulo(tabela.NfxAliqEfCbs)},
                        NFX_VALOR_IBS_TOT = {InsereDecimalSeNulo(tabela.NfxValorIbsTot)},
                        NFX_VALOR_IBS_UF = {InsereDecimalSeNulo(tabela.NfxValorIbsUf)},
                        NFX_VALOR_IBS_MUN = {InsereDecimalSeNulo(tabela.NfxValorIbsMun)},
                        NFX_VALOR_CBS = {InsereDecimalSeNulo(tabela.NfxValorCbs)}
                    WHERE NFX_NFL_SERIE = '{EscapaAspas(tabela.NfxNflSerie)}'
                      AND NFX_NFL_NUM = {tabela.NfxNflNum}";

        ExecuteAsync(sql).Wait();
    }

    public void Delete(Nfx tabela)
    {
        // Deletes the rows matching the serie and number key; when none match, nothing is removed.
        var sql = $@"DELETE FROM NFX
                    WHERE NFX_NFL_SERIE = '{EscapaAspas(tabela.NfxNflSerie)}'
                      AND NFX_NFL_NUM = {tabela.NfxNflNum}";

        ExecuteAsync(sql).Wait();
    }

    /// <summary>
    /// Duplica as aspas simples para uso do valor em um literal SQL.
    /// </summary>
    private static string EscapaAspas(object valor)
    {
        // Takes object so non-string properties can pass; a null value stays null, which
        // interpolation renders as empty text, giving the literal ''; d'agua becomes d''agua.
        return valor?.ToString()?.Replace("'", "''");
    }
}
