/*
 * Reads and writes NFX rows keyed by series plus number, holding a registration time, number,
 * verification code, rate and value columns, XML and PDF. Every statement is built as literal SQL
 * text. The private helpers turn each C# value into its SQL literal, writing NULL for missing
 * decimals, XML or PDF. Write methods block on the inherited ExecuteAsync, so they run one after
 * another inside the transaction context given to the constructor. FindByKey, Update and Delete
 * all match on NFX_NFL_SERIE and NFX_NFL_NUM.
 */
using APIUtils.Database.Context;
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System.Globalization;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class NfxMaxDbRepository : ConnectionMaxDbRepository, INfxMaxDbRepository
    {
        public NfxMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
        {
        }

        /// <summary>
        /// Formats with the invariant culture so the decimal separator is always a dot: 12.5m
        /// becomes 12.5 even under a comma culture. Null becomes the bare keyword NULL, with no
        /// quotes.
        /// </summary>
        private static string InsereDecimalOuNulo(decimal? valor)
        {
            return valor?.ToString(CultureInfo.InvariantCulture) ?? "NULL";
        }

        /// <summary>
        /// Doubles single quotes so text stays inside its SQL quotes, e.g. O'Neil becomes O''Neil.
        /// Null passes through and then interpolates as an empty string between the caller's
        /// quotes.
        /// </summary>
        private static string? EscapaTexto(string? valor)
        {
            return valor?.Replace("'", "''");
        }

        public string GetColunasSelect()
        {
            // Aliases use the same names as the Nfx properties read in Add and Update, so result
            // columns line up with the model.
            return @"NFX.NFX_NFL_SERIE AS NfxNflSerie,
          NFX.NFX_NFL_NUM AS NfxNflNum,
          NFX.NFX_DTHR_REG AS NfxDtHrReg,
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

        private static string InsereXmlSql(string? valor)
        {
            // Null and empty XML are both stored as NULL rather than an empty string; any other
            // text is quoted with its single quotes doubled.
            if (string.IsNullOrEmpty(valor))
                return "NULL";

            return $"'{valor.Replace("'", "''")}'";
        }

        private static string InserePdfSql(byte[]? valor)
        {
            // Null or zero-length bytes are stored as NULL. Otherwise the bytes become an
            // uppercase hex literal, e.g. {0x0A, 0xFF} gives x'0AFF'.
            if (valor == null || valor.Length == 0)
                return "NULL";

            return $"x'{Convert.ToHexString(valor)}'";
        }

        public async Task<Nfx?> FindByKey(string serie, int numero)
        {
            // The series is escaped and quoted, while the integer number is inlined as is.
            var sql = $@"SELECT {GetColunasSelect()}
                FROM NFX
                WHERE NFX.NFX_NFL_SERIE = '{EscapaTexto(serie)}'
                  AND NFX.NFX_NFL_NUM = {numero}";

            return await QueryFirstOrDefaultAsync<Nfx>(sql);
        }

        public void Add(Nfx tabela)
        {
            // Column order here differs from GetColunasSelect, with XML and PDF placed early. Each
            // value below must stay in the same position as its column. NfxNumero is written as a
            // quoted literal, and the registration time keeps whole seconds only.
            var sql = $@"INSERT INTO NFX (NFX_NFL_SERIE,
                                      NFX_NFL_NUM,
                                      NFX_DTHR_REG,
                                      NFX_NUMERO,
                                      NFX_CODIGO_VERIFICACAO,
                                      NFX_XML,
                                      NFX_PDF,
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
                    VALUES ('{EscapaTexto(tabela.NfxNflSerie)}',
                            {tabela.NfxNflNum},
                            '{tabela.NfxDtHrReg:yyyy-MM-dd HH:mm:ss}',
                            '{tabela.NfxNumero}',
                            '{EscapaTexto(tabela.NfxCodigoVerificacao)}',
                            {InsereXmlSql(tabela.NfxXml)},
                            {InserePdfSql(tabela.NfxPdf)},
                            {InsereDecimalOuNulo(tabela.NfxAliqIbsUf)},
                            {InsereDecimalOuNulo(tabela.NfxAliqRedUf)},
                            {InsereDecimalOuNulo(tabela.NfxAliqEfUf)},
                            {InsereDecimalOuNulo(tabela.NfxAliqIbsMun)},
                            {InsereDecimalOuNulo(tabela.NfxAliqRedMun)},
                            {InsereDecimalOuNulo(tabela.NfxAliqEfMun)},
                            {InsereDecimalOuNulo(tabela.NfxAliqCbs)},
                            {InsereDecimalOuNulo(tabela.NfxAliqRedCbs)},
                            {InsereDecimalOuNulo(tabela.NfxAliqEfCbs)},
                            {InsereDecimalOuNulo(tabela.NfxValorIbsTot)},
                            {InsereDecimalOuNulo(tabela.NfxValorIbsUf)},
                            {InsereDecimalOuNulo(tabela.NfxValorIbsMun)},
                            {InsereDecimalOuNulo(tabela.NfxValorCbs)})";

            // Blocks until the insert completes; a database failure surfaces here as an exception.
            ExecuteAsync(sql).Wait();
        }

        public void Update(Nfx tabela)
        {
            // Only the registration time, number, verification code and the rate and value columns
            // change. The key columns select the row, and NFX_XML and NFX_PDF keep their stored
            // content.
            var sql = $@"UPDATE NFX
                    SET NFX_DTHR_REG = '{tabela.NfxDtHrReg:yyyy-MM-dd HH:mm:ss}',
                        NFX_NUMERO = '{tabela.NfxNumero}',
                        NFX_CODIGO_VERIFICACAO = '{EscapaTexto(tabela.NfxCodigoVerificacao)}',
                        NFX_ALIQ_IBS_UF = {InsereDecimalOuNulo(tabela.NfxAliqIbsUf)},
                        NFX_ALIQ_RED_UF = {InsereDecimalOuNulo(tabela.NfxAliqRedUf)},
                        NFX_ALIQ_EF_UF = {InsereDecimalOuNulo(tabela.NfxAliqEfUf)},
                        NFX_ALIQ_IBS_MUN = {InsereDecimalOuNulo(tabela.NfxAliqIbsMun)},
                        NFX_ALIQ_RED_MUN = {InsereDecimalOuNulo(tabela.NfxAliqRedMun)},
                        NFX_ALIQ_EF_MUN = {InsereDecimalOuNulo(tabela.NfxAliqEfMun)},
                        NFX_ALIQ_CBS = {InsereDecimalOuNulo(tabela.NfxAliqCbs)},
                        NFX_ALIQ_RED_CBS = {InsereDecimalOuNulo(tabela.NfxAliqRedCbs)},
                        NFX_ALIQ_EF_CBS = {InsereDecimalOuNulo(tabela.NfxAliqEfCbs)},
                        NFX_VALOR_IBS_TOT = {InsereDecimalOuNulo(tabela.NfxValorIbsTot)},
                        NFX_VALOR_IBS_UF = {InsereDecimalOuNulo(tabela.NfxValorIbsUf)},
                        NFX_VALOR_IBS_MUN = {InsereDecimalOuNulo(tabela.NfxValorIbsMun)},
                        NFX_VALOR_CBS = {InsereDecimalOuNulo(tabela.NfxValorCbs)}
                    WHERE NFX_NFL_SERIE = '{EscapaTexto(tabela.NfxNflSerie)}'
                      AND NFX_NFL_NUM = {tabela.NfxNflNum}";

            ExecuteAsync(sql).Wait();
        }

        public void Delete(Nfx tabela)
        {
            // Removes the row whose series and number match the given Nfx; the other properties of
            // tabela play no part.
            var sql = $@"DELETE FROM NFX
                    WHERE NFX_NFL_SERIE = '{EscapaTexto(tabela.NfxNflSerie)}'
                      AND NFX_NFL_NUM = {tabela.NfxNflNum}";

            ExecuteAsync(sql).Wait();
        }
    }
}
