/*
 * Writes one HTTP request and response exchange per row into PRIVINEX and supplies the column list
 * used to read those rows back. Add builds a literal INSERT by interpolating each value into the
 * SQL text. It then runs the INSERT synchronously through the inherited ExecuteAsync, inside the
 * transaction context passed to the constructor.
 */
using APIUtils.Database.Context;
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.MaxDb.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.Repository.MaxDb
{
    public class PrivinexMaxDbRepository : ConnectionMaxDbRepository, IPrivinexMaxDbRepository
    {
        public PrivinexMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
        {
        }

        public string GetColunasSelect()
        {
            // Each column is aliased for mapping. From is double-quoted because FROM is a reserved
            // SQL word and would otherwise break the column list.
            return @"PRIVINEX.PRIVINEX_ID AS Id,
           PRIVINEX.PRIVINEX_TYPE AS Type,
           PRIVINEX.PRIVINEX_IP AS ""From"",
           PRIVINEX.PRIVINEX_REQUEST_TIME AS RequestTime,
           PRIVINEX.PRIVINEX_METHOD AS Method,
           PRIVINEX.PRIVINEX_PATH AS Path,
           PRIVINEX.PRIVINEX_QUERY_STRING AS QueryString,
           PRIVINEX.PRIVINEX_REQUEST_HEADERS AS RequestHeaders,
           PRIVINEX.PRIVINEX_REQUEST_BODY AS RequestBody,
           PRIVINEX.PRIVINEX_RESPONSE_TIME AS ResponseTime,
           PRIVINEX.PRIVINEX_RESPONSE_BODY AS ResponseBody,
           PRIVINEX.PRIVINEX_RESPONSE_MESSAGE AS ResponseMessage";
        }

        public void Add(Privinex tabela)
        {
            var responseBody = tabela.ResponseBody;

            // A path containing nfse/pdf, in any letter case, has its response body replaced by a
            // fixed note, so generated PDF content is not written to the row.
            if (tabela.Path.Contains("nfse/pdf", StringComparison.CurrentCultureIgnoreCase))
                responseBody = "PDF gerado, não armazenado no banco de dados";

            // Id is written unquoted as a number. IP, method, path and query string have their
            // single quotes doubled, while headers, bodies and message have them removed, so
            // stored text can differ from the input. Times keep whole seconds only.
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
                                     PRIVINEX_RESPONSE_BODY,
                                     PRIVINEX_RESPONSE_MESSAGE)
                    VALUES({tabela.Id},
                           '{tabela.Type}',
                           '{tabela.From?.Replace("'", "''")}',
                           '{tabela.RequestTime:yyyy-MM-dd HH:mm:ss}',
                           '{tabela.Method?.Replace("'", "''")}',
                           '{tabela.Path?.Replace("'", "''")}',
                           '{tabela.QueryString?.Replace("'", "''")}',
                           '{tabela.RequestHeaders?.Replace("'", "")}',
                           '{tabela.RequestBody?.Replace("'","")}',
                           '{tabela.ResponseTime:yyyy-MM-dd HH:mm:ss}',
                           '{responseBody?.Replace("'", "")}',
                           '{tabela.ResponseMessage?.Replace("'","")}')";

            // Blocks the caller until the insert finishes; a failure surfaces here as an
            // AggregateException.
            ExecuteAsync(sql).Wait();
        }
    }
}
