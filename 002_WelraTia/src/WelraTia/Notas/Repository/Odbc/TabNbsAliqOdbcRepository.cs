/*
 * Reads and writes TABNBS_ALIQ rows, which hold national, state and municipal values for a TABNBS
 * entry per company, state and date range. It builds SQL text and runs it through the ODBC base
 * repository. Delete and Update find a row by TABNBS_ID, TABNBS_EMP_COD and TABNBS_ALIQ_INICIO.
 * GetByFilter picks the row whose start-to-end range covers an emission date. Text values pass
 * through EscapaTexto before being placed inside quotes.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc
{
    /// <summary>
    /// The transaction context goes to ConnectionOdbcRepository, whose ExecuteAsync and query
    /// helpers run the SQL built in this class.
    /// </summary>
    public class TabNbsAliqOdbcRepository(TransactionContextOdbc ctx) : ConnectionOdbcRepository(ctx), ITabNbsAliqOdbcRepository
    {
        public void Add(TabNbsAliq tabela)
        {
            // Ids go in as bare numbers and the UF and source as escaped quoted text, while dates
            // and decimals go through the base helpers. A null UF or source becomes '' because
            // interpolating null yields an empty string.
            var sql = $@"INSERT INTO TABNBS_ALIQ (TABNBS_ID,
                                              TABNBS_EMP_COD,
                                              TABNBS_ALIQ_INICIO,
                                              TABNBS_ALIQ_FIM,
                                              TABNBS_ALIQ_UF,
                                              TABNBS_ALIQ_NACIONAL,
                                              TABNBS_ALIQ_ESTADUAL,
                                              TABNBS_ALIQ_MUNICIPAL,
                                              TABNBS_ALIQ_FONTE)
                        VALUES ({tabela.TabNbsId},
                                {tabela.TabNbsEmpCod},
                                {InsereDateTime(tabela.TabNbsAliqInicio)},
                                {InsereDateTime(tabela.TabNbsAliqFim)},
                                '{EscapaTexto(tabela.TabNbsAliqUf)}',
                                {InsereDecimalSeNulo(tabela.TabNbsAliqNacional)},
                                {InsereDecimalSeNulo(tabela.TabNbsAliqEstadual)},
                                {InsereDecimalSeNulo(tabela.TabNbsAliqMunicipal)},
                                '{EscapaTexto(tabela.TabNbsAliqFonte)}')";
            // Wait blocks the caller until the insert finishes, and a failure surfaces as an
            // AggregateException wrapping the database error.
            ExecuteAsync(sql).Wait();
        }

        public void Delete(TabNbsAliq tabela)
        {
            // Removes every row matching this id, company and start date; rows of the same id with
            // other start dates stay.
            var sql = $@"DELETE FROM TABNBS_ALIQ
                    WHERE TABNBS_ID = {tabela.TabNbsId}
                      AND TABNBS_EMP_COD = {tabela.TabNbsEmpCod}
                      AND TABNBS_ALIQ_INICIO = {InsereDateTime(tabela.TabNbsAliqInicio)}";
            ExecuteAsync(sql).Wait();
        }

        /// <summary>
        /// Returns a row for this id, company and UF whose range includes dataEmissao. Both bounds
        /// are inclusive: for a row running from day 1 to day 30, emission on day 30 matches and
        /// day 31 does not.
        /// </summary>
        public async Task<TabNbsAliq?> GetByFilter(int tabNbsId, int codigoEmpresa, string uf, DateTime dataEmissao)
        {
            var sql = $@"SELECT {GetColunasSelect()}
                    FROM TABNBS_ALIQ
                    WHERE TABNBS_ID = {tabNbsId}
                      AND TABNBS_EMP_COD = {codigoEmpresa}
                      AND TABNBS_ALIQ_UF = '{EscapaTexto(uf)}'
                      AND TABNBS_ALIQ_INICIO <= {InsereDateTime(dataEmissao)}
                      AND TABNBS_ALIQ_FIM >= {InsereDateTime(dataEmissao)}";
            // With no ORDER BY, overlapping ranges leave the choice of the returned row to the
            // database.
            var tabela = await QueryFirstOrDefaultAsync<TabNbsAliq>(sql);
            return tabela;
        }

        /// <summary>
        /// Aliases each column to its TabNbsAliq property name so the typed query in GetByFilter
        /// can map rows onto that type; keep the aliases in step with the property names.
        /// </summary>
        public string GetColunasSelect()
        {
            return @"TABNBS_ALIQ.TABNBS_ID As TabNbsId,
          TABNBS_ALIQ.TABNBS_EMP_COD As TabNbsEmpCod,
          TABNBS_ALIQ.TABNBS_ALIQ_INICIO As TabNbsAliqInicio,
          TABNBS_ALIQ.TABNBS_ALIQ_FIM As TabNbsAliqFim,
          TABNBS_ALIQ.TABNBS_ALIQ_UF As TabNbsAliqUf,
          TABNBS_ALIQ.TABNBS_ALIQ_NACIONAL As TabNbsAliqNacional,
          TABNBS_ALIQ.TABNBS_ALIQ_ESTADUAL As TabNbsAliqEstadual,
          TABNBS_ALIQ.TABNBS_ALIQ_MUNICIPAL As TabNbsAliqMunicipal,
          TABNBS_ALIQ.TABNBS_ALIQ_FONTE As TabNbsAliqFonte";
        }

        /// <summary>
        /// Changes the UF, end date, the three values and the source of the row found by id,
        /// company and start date. Those three identifying columns are never in the SET list, so
        /// moving a start date takes a Delete followed by an Add.
        /// </summary>
        public void Update(TabNbsAliq tabela)
        {
            var sql = $@"UPDATE TABNBS_ALIQ
                     SET TABNBS_ALIQ_UF = '{EscapaTexto(tabela.TabNbsAliqUf)}',
                         TABNBS_ALIQ_FIM = {InsereDateTime(tabela.TabNbsAliqFim)},
                         TABNBS_ALIQ_NACIONAL = {InsereDecimalSeNulo(tabela.TabNbsAliqNacional)},
                         TABNBS_ALIQ_ESTADUAL = {InsereDecimalSeNulo(tabela.TabNbsAliqEstadual)},
                         TABNBS_ALIQ_MUNICIPAL = {InsereDecimalSeNulo(tabela.TabNbsAliqMunicipal)},
                         TABNBS_ALIQ_FONTE = '{EscapaTexto(tabela.TabNbsAliqFonte)}'
                     WHERE TABNBS_ID = {tabela.TabNbsId}
                       AND TABNBS_EMP_COD = {tabela.TabNbsEmpCod}
                       AND TABNBS_ALIQ_INICIO = {InsereDateTime(tabela.TabNbsAliqInicio)}";

            // Blocks like Add until the update completes.
            ExecuteAsync(sql).Wait();
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside its quoted literal, for example a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string? EscapaTexto(string? valor)
        {
            return valor?.Replace("'", "''");
        }
    }
}
