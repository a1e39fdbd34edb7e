using Microsoft.EntityFrameworkCore;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle
{
    public class AtvSqlServerOracleRepository : IAtvSqlServerOracleRepository
    {
        private NotasDbContext db;

        public AtvSqlServerOracleRepository(NotasDbContext db)
        {
            this.db = db;
        }

        public async Task<Atv?> GetByKey(string codigo)
        {
            var results = await db.Atvs.Where(a => a.AtvCod == codigo)
                                      .ToListAsync();
            return results.FirstOrDefault();
            
        }

        public async Task<DtoAtividades?> GetCodigosReforma(string codigo, int codigoCidade)
        {
            var results = await (from atv in db.Atvs
                                 join cst in db.TabCsts on atv.AtvTabCstId equals (int?)cst.TabCstId into csts
                                 from cst in csts.DefaultIfEmpty()
                                 join nbs in db.TabNbss on atv.AtvTabNbsId equals (int?)nbs.TabNbsId into nbss
                                 from nbs in nbss.DefaultIfEmpty()
                                 where atv.AtvCod == codigo
                                 select new { cst, nbs }).ToListAsync();

            var linha = results.FirstOrDefault();
            TabCst? t1 = linha?.cst;
            TabNbs? tn = linha?.nbs;
            if (t1?.TabCstCst == null && t1?.TabCstClassTrib == null && tn?.TabNbsCodigo == null)
                return null;

            var ret = new DtoAtividades
            {
                Cst = t1?.TabCstCst,
                Cct = t1?.TabCstClassTrib,
                Nbs = tn?.TabNbsCodigo,
                IdNbs = tn?.TabNbsId,
                PercentualReducaoMunicipal = t1?.TabCstPercReduMunicipal,
                PercentualReducaoEstadual = t1?.TabCstPercReduEstadual,
                PercentualReducaoFederal = t1?.TabCstPercReduFederal
            };

            // Complementa com o código do contribuinte na tabela CTI para a atividade e a cidade.
            var ctis = await (from atv in db.Atvs
                              join cti in db.Ctis on atv.AtvCod equals cti.CtiAtvCod
                              where atv.AtvCod == codigo && cti.CtiCdeCod == codigoCidade
                              select cti).ToListAsync();
            var t2 = ctis.FirstOrDefault();
            if (t2?.CtiCodigoContribuinte != null)
                ret.CodigoContribuinte = t2.CtiCodigoContribuinte;

            return ret;
        }
    }


}
