/*
 * Writes Privinex request/response records over ODBC by building a literal INSERT statement and
 * running it on the inherited connection. Add executes at once and blocks until the statement
 * ends, so the row is already written before any Commit call. GetColunasSelect supplies a select
 * column list whose aliases match the Privinex property names.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.Odbc.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.Repository.Odbc
{
    public class PrivinexOdbcRepository : ConnectionOdbcRepository, IPrivinexOdbcRepository, IPrivinexRepository
    {
        public PrivinexOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
        {
        }

        /// <summary>
        /// Each column is aliased to its model property name, for example PRIVINEX_IP AS
        /// PrivinexIp, so result columns carry those names.
        /// </summary>
        public string GetColunasSelect()
        {
            return @"PRIVINEX.PRIVINEX_ID AS PrivinexId,
           PRIVINEX.PRIVINEX_TYPE AS PrivinexType,
           PRIVINEX.PRIVINEX_IP AS PrivinexIp,
           PRIVINEX.PRIVINEX_REQUEST_TIME AS PrivinexRequestTime,
           PRIVINEX.PRIVINEX_METHOD AS PrivinexMethod,
           PRIVINEX.PRIVINEX_PATH AS PrivinexPath,
           PRIVINEX.PRIVINEX_QUERY_STRING AS PrivinexQueryString,
           PRIVINEX.PRIVINEX_REQUEST_HEADERS AS PrivinexRequestHeaders,
           PRIVINEX.PRIVINEX_REQUEST_BODY AS PrivinexRequestBody,
           PRIVINEX.PRIVINEX_RESPONSE_TIME AS PrivinexResponseTime,
           PRIVINEX.PRIVINEX_RESPONSE_BODY AS PrivinexResponseBody,
           PRIVINEX.PRIVINEX_RESPONSE_MESSAGE AS PrivinexResponseMessage";
        }

        public void Add(Privinex tabela)
        {
            // PrivinexPath must be non-null, because Contains is called on it directly. The match
            // ignores case, so a path such as /NFSE/PDF/123 also replaces the stored body with a
            // fixed notice.
            var body = tabela.PrivinexResponseBody;

            if (tabela.PrivinexPath.Contains("nfse/pdf", StringComparison.CurrentCultureIgnoreCase))
            {
                body = "PDF gerado, não armazenado no banco de dados";
            }

            // Single quotes are removed from every text value before it is quoted, so O'Neil is
            // stored as ONeil. A null text value interpolates as an empty string and becomes ''.
            // Both times use the yyyy-MM-dd HH:mm:ss form, the id goes in unquoted, and the status
            // code passes through InsereIntegerSeNulo.
            var sql = $@"INSERT INTO PRIVINEX(PRIVINEX_ID,
                                     PRIVINEX_TYPE,
                                     PRIVINEX_IP,
                                     PRIVINEX_REQUEST_TIME,
                                     PRIVINEX_METHOD,
                                     PRIVINEX_PATH,
                                     PRIVINEX_QUERY_STRING,
                                     PRIVINEX_REQUEST_HEADERS,
                                     PRIVINEX_REQUEST_BODY,
                                     PRIVINEX_RESPONSE_TIME,
                                     PRIVINEX_STATUS_CODE,
                                     PRIVINEX_RESPONSE_BODY,
                                     PRIVINEX_RESPONSE_MESSAGE)
                    VALUES({tabela.PrivinexId},
                           '{tabela.PrivinexType?.Replace("'", "")}',
                           '{tabela.PrivinexIp?.Replace("'", "")}',
                           '{tabela.PrivinexRequestTime:yyyy-MM-dd HH:mm:ss}',
                           '{tabela.PrivinexMethod?.Replace("'", "")}',
                           '{tabela.PrivinexPath?.Replace("'", "")}',
                           '{tabela.PrivinexQueryString?.Replace("'", "")}',
                           '{tabela.PrivinexRequestHeaders?.Replace("'", "")}',
                           '{tabela.PrivinexRequestBody?.Replace("'", "")}',
                           '{tabela.PrivinexResponseTime:yyyy-MM-dd HH:mm:ss}',
                           {InsereIntegerSeNulo(tabela.PrivinexStatusCode)},
                           '{body?.Replace("'", "")}',
                           '{tabela.PrivinexResponseMessage?.Replace("'", "")}')";

            // Wait blocks the calling thread until the insert finishes and rethrows any failure
            // wrapped in an AggregateException.
            base.ExecuteAsync(sql).Wait();
        }
    }
}
