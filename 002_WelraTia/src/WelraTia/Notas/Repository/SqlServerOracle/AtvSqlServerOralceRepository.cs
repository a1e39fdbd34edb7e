using Microsoft.EntityFrameworkCore;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle
{
    public class AtvSqlServerOralceRepository : IAtvSqlServerOracleRepository
    {
        private NotasDbContext db;

        public AtvSqlServerOralceRepository(NotasDbContext db)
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
                                 join lst in db.EmpCfgLstSerCnaeValTribMunLCs on atv.AtvCod equals lst.EmpCfgLstSerCnaeCod
                                 join lc in db.EmpCfgCnabValTribMunLCs on lst.EmpCfgLstSerCnaeDomCod equals lc.EmpCfgCnaeDomCod
                                 where atv.AtvCod == codigo
                                 && lc.EmpCfgCnMuvaliMun == codigoCidade
                                 && (
                                            (lc.EmpCfgCapsrvlstTrib == "031" && lc.EmpCfgCnCodSrvRuralLst == atv.AtvItlst) ||
                                            (lc.EmpCfgCnCodSrvLc == lst.EmpCfgLstSerCnaeItemLst &&
                                             lc.EmpCfgCnRfcLSub == lst.EmpCfgLstSerSubItCnaeFed &&
                                             lc.EmpCfgCapsrvlstTrib == lst.EmpCfgLstSerCnaeSrvPrestDomCli)
                                            )
                                 select new DtoAtividades
                                 {
                                     cClassTrib = lc.EmpCfgCnClaTrib,
                                     cNatRec = lc.EmpCfgCnCodNatRec,
                                     cServTribMun_in = lc.EmpCfgCnCodSrvLcInMun,
                                     Status = atv.AtvAtvdelLogica
                                 }).ToListAsync();

            var filtrado = results.Where(r => r.Status != "S").ToList();
            var dir = filtrado.Where(r => string.IsNullOrEmpty(r.cServTribMun_in)).FirstOrDefault();
            if (dir != null)
                return dir;

            return filtrado.FirstOrDefault();
        }
    }


}
