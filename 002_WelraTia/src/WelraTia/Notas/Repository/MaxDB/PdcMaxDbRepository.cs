/*
 * Reads the PDC row tied to a Pac registration number and supplies the PDC column list, which is
 * used both here and in the joined patient query.
 */
using APIUtils.Database.Context;
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class PdcMaxDbRepository : ConnectionMaxDbRepository, IPdcMaxDbRepository
    {
        public PdcMaxDbRepository(TransactionContextMaxDb ctx) : base(ctx)
        {
        }

        public string GetColunasSelect()
        {
            // Every alias carries the Pdc prefix, keeping these columns apart from PAC ones such
            // as PacReg when both appear in one select.
            return @"PDC.PDC_PAC_REG AS PdcPacReg,
          PDC.PDC_TIPO_PESSOA_RESP_FIN AS PdcTipoPessoaRespFin,
          PDC.PDC_IND_BRASILEIRO AS PdcIndBrasileiro,
          PDC.PDC_TIPO_NACIONALIDADE AS PdcTipoNacionalidade,
          PDC.PDC_RESP_FIN_CPF AS PdcRespFinCpf,
          PDC.PDC_RESP_FIN_CDE AS PdcRespFinCde,
          PDC.PDC_RESP_FIN_NOME AS PdcRespFinNome,
          PDC.PDC_RESP_FIN_END AS PdcRespFinEnd,
          PDC.PDC_RESP_FIN_END_NUM AS PdcRespFinEndNum,
          PDC.PDC_RESP_FIN_COMPL AS PdcRespFinCompl,
          PDC.PDC_RESP_FIN_CEP AS PdcRespFinCep,
          PDC.PDC_RESP_FIN_EMAIL AS PdcRespFinEmail,
          PDC.PDC_RESP_INSC_MUN AS PdcRespInscMun,
          PDC.PDC_RESP_FIN_FONE1 AS PdcRespFinFone1";
        }

        public async Task<Pdc?> GetByKey(int paciente)
        {
            // The integer key is inlined directly, so no quoting or escaping applies. PDC_PAC_REG
            // is the column the joined query links to PAC.PAC_REG.
            var sql = $@"SELECT {GetColunasSelect()}
                    FROM PDC
                    WHERE PDC.PDC_PAC_REG = {paciente}";

            return await QueryFirstOrDefaultAsync<Pdc?>(sql);
        }
    }
}
