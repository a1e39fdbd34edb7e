/*
 * Reads MNS rows linked to a given NFL serie and number, and rewrites that link on a single MNS
 * row. FindByNfl selects rows by the NFL pair. Update sets the pair for the row whose MNS_SERIE
 * and MNS_NUM match. Add and Delete throw NotSupportedException. Two helpers turn nullable values
 * into SQL literals or NULL.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class MnsMaxDbRepository : ConnectionMaxDbRepository, IMnsMaxDbRepository
    {
        public MnsMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx) { }

        /// <summary>
        /// Gives "NULL" for a missing value and otherwise its decimal text, e.g. 42 gives "42".
        /// </summary>
        private static string InsereIntegerSeNulo(int? valor)
        {
            if (valor.HasValue)
            {
                return $"{valor}";
            }

            return "NULL";
        }

        /// <summary>
        /// An empty string also becomes NULL, not ''. Quotes are doubled, so O'Neil becomes
        /// 'O''Neil'.
        /// </summary>
        private static string InsereStringSeNulo(string valor)
        {
            if (!string.IsNullOrEmpty(valor))
            {
                return "'" + valor.Replace("'", "''") + "'";
            }

            return "NULL";
        }

        public string GetColunasSelect()
        {
            return @"MNS.MNS_SERIE AS MnsSerie,
          MNS.MNS_NUM AS MnsNum,
          MNS.MNS_NFL_SERIE AS MnsNflSerie,
          MNS.MNS_NFL_NUM AS MnsNflNum";
        }

        /// <summary>
        /// A null serie interpolates as '' and matches empty series, not NULL columns. The result
        /// is an empty list when nothing matches.
        /// </summary>
        public async Task<List<Mns>> FindByNfl(string serie, int numero)
        {
            var sql =
                $@"SELECT {GetColunasSelect()}
                FROM MNS
                WHERE MNS.MNS_NFL_SERIE = '{serie?.Replace("'", "''")}'
                  AND MNS.MNS_NFL_NUM = {numero}";

            var mns = await QueryAsync<Mns>(sql);

            return mns.ToList();
        }

        public void Add(Mns tabela)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passing a null MnsNflSerie or MnsNflNum writes NULL into that column. Wait blocks until
        /// the statement finishes, and it rethrows a failure wrapped in an AggregateException.
        /// </summary>
        public void Update(Mns tabela)
        {

            var sql =
                $@"UPDATE MNS
                    SET MNS_NFL_SERIE = {InsereStringSeNulo(tabela.MnsNflSerie)},
                        MNS_NFL_NUM = {InsereIntegerSeNulo(tabela.MnsNflNum)}
                    WHERE MNS_SERIE = {tabela.MnsSerie}
                      AND MNS_NUM = {tabela.MnsNum}";

            ExecuteAsync(sql).Wait();
        }

        public void Delete(Mns tabela)
        {
            throw new NotSupportedException();
        }

    }
}
