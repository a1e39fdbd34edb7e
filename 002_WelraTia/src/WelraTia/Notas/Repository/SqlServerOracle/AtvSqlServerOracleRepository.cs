/*
 * Reads activity rows and the tax codes linked to them from the Entity Framework context given at
 * construction. GetByKey returns one activity by its code. GetCodigosReforma left-joins the
 * activity to its CST and NBS rows and builds a DTO from whichever side matched, then adds a
 * taxpayer code taken from the CTI table for the given city.
 */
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

        /// <summary>
        /// Every row matching the code is loaded and the first is kept, so with no match the result
        /// is null.
        /// </summary>
        public async Task<Atv?> GetByKey(string codigo)
        {
            var results = await db.Atvs.Where(a => a.AtvCod == codigo)
                                      .ToListAsync();
            return results.FirstOrDefault();
            
        }

        public async Task<DtoAtividades?> GetCodigosReforma(string codigo, int codigoCidade)
        {
            // Both joins are left joins through DefaultIfEmpty, so an activity with no CST or NBS
            // row still yields a line whose cst or nbs is null. An activity that does not exist
            // yields no line at all.
            var results = await (from atv in db.Atvs
                                 join cst in db.TabCsts on atv.AtvTabCstId equals (int?)cst.TabCstId into csts
                                 from cst in csts.DefaultIfEmpty()
                                 join nbs in db.TabNbss on atv.AtvTabNbsId equals (int?)nbs.TabNbsId into nbss
                                 from nbs in nbss.DefaultIfEmpty()
                                 where atv.AtvCod == codigo
                                 select new { cst, nbs }).ToListAsync();

            var linha = results.FirstOrDefault();
            TabCst? tabCst = linha?.cst;
            TabNbs? tabNbs = linha?.nbs;
            // Null is returned when no activity matched, or when the CST code, tax class and NBS
            // code are all empty. Any one of the three is enough to build the DTO, and the other
            // fields stay null.
            if (tabCst?.TabCstCst == null && tabCst?.TabCstClassTrib == null && tabNbs?.TabNbsCodigo == null)
                return null;

            var ret = new DtoAtividades
            {
                Cst = tabCst?.TabCstCst,
                Cct = tabCst?.TabCstClassTrib,
                Nbs = tabNbs?.TabNbsCodigo,
                IdNbs = tabNbs?.TabNbsId,
                PercentualReducaoMunicipal = tabCst?.TabCstPercReduMunicipal,
                PercentualReducaoEstadual = tabCst?.TabCstPercReduEstadual,
                PercentualReducaoFederal = tabCst?.TabCstPercReduFederal
            };

            // Complementa com o código do contribuinte na tabela CTI para a atividade e a cidade.
            var ctis = await (from atv in db.Atvs
                              join cti in db.Ctis on atv.AtvCod equals cti.CtiAtvCod
                              where atv.AtvCod == codigo && cti.CtiCdeCod == codigoCidade
                              select cti).ToListAsync();
            var ctiAtividade = ctis.FirstOrDefault();
            // A missing CTI row for the city, or one with no taxpayer code, leaves
            // CodigoContribuinte unset without rejecting the DTO.
            if (ctiAtividade?.CtiCodigoContribuinte != null)
                ret.CodigoContribuinte = ctiAtividade.CtiCodigoContribuinte;

            return ret;
        }
    }


}
