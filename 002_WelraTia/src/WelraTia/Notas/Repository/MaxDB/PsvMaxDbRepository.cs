/*
 * Looks up a PSV row by CPF and exposes the PSV column list for reuse in other selects.
 */
using APIUtils.Database.Context;
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class PsvMaxDbRepository : ConnectionMaxDbRepository, IPsvMaxDbRepository
    {
        public PsvMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
        {
        }

        public string GetColunasSelect()
        {
            return @"PSV.PSV_COD AS PsvCod,
          PSV.PSV_CPF AS PsvCpf,
          PSV.PSV_NOME AS PsvNome,
          PSV.PSV_END_CEP_TIT AS PsvEndCepTit,
          PSV.PSV_END AS PsvEnd,
          PSV.PSV_COMP AS PsvComp,
          PSV.PSV_END_NUM AS PsvEndNum,
          PSV.PSV_END_BAIRRO AS PsvEndBairro,
          PSV.PSV_CID AS PsvCid,
          PSV.PSV_UF AS PsvUf,
          PSV.PSV_CEP AS PsvCep,
          PSV.PSV_EMAIL AS PsvEmail,
          PSV.PSV_FONE1 AS PsvFone1";
        }

        public async Task<Psv?> GetByCpf(string cpf)
        {
            // The CPF is compared as exact text, so it must be in the same format as the stored
            // value. Single quotes are doubled, and a null CPF becomes ''.
            var sql = $@"SELECT {GetColunasSelect()}
                    FROM PSV
                    WHERE PSV.PSV_CPF = '{cpf?.Replace("'", "''")}'";

            return await QueryFirstOrDefaultAsync<Psv>(sql);
        }
    }
}
