/*
 * Reads PAI rows by sigla and supplies the PAI column list that PacMaxDbRepository splices into
 * its joined select.
 */
using APIUtils.Database.Context;
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class PaiMaxDbRepository : ConnectionMaxDbRepository, IPaiMaxDbRepository
    {
        public PaiMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
        {
        }

        public string GetColunasSelect()
        {
            return @"PAI.PAI_SIGLA AS PaiSigla,
          PAI.PAI_CODIGO_BCC AS PaiCodigoBcc,
          PAI.PAI_NOME AS PaiNome";
        }

        public async Task<Pai?> GetByKey(string sigla)
        {
            // Single quotes in sigla are doubled; a null sigla yields the empty literal '' in the
            // comparison.
            var sql = $@"SELECT {GetColunasSelect()}
                    FROM PAI
                    WHERE PAI.PAI_SIGLA = '{sigla?.Replace("'", "''")}'";

            return await QueryFirstOrDefaultAsync<Pai>(sql);
        }
    }
}
