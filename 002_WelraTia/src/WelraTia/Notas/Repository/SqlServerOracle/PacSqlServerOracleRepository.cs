/*
 * Gathers what a DtoPacienteTomador needs for one patient register: the Pac row, its Pdc row, the
 * Cde named by PdcRespFinCde and the Pai of that Cde. Unlike the other repositories here it has no
 * generic base class and queries the context directly.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class PacSqlServerOracleRepository : IPacSqlServerOracleRepository, IPacRepository
{
    private NotasDbContext _db;
    public PacSqlServerOracleRepository(NotasDbContext db)
    {
        _db = db;
    }

    public async Task<DtoPacienteTomador> GetPacienteTomador(int paciente)
    {
        // Each step is a left join, so a Pac with no Pdc still yields a row with Pdc, Cde and Pai
        // null. A Pac with several Pdc rows yields several rows, and only the first is kept.
        var pacienteInfo = await (from p in _db.Pacs
                                  join pdc in _db.Pdcs on p.PacReg equals pdc.PdcPacReg into pdcs
                                  from pdc in pdcs.DefaultIfEmpty()
                                  join cde in _db.Cdes on pdc.PdcRespFinCde equals (decimal?)cde.CdeCod into cdes
                                  from cde in cdes.DefaultIfEmpty()
                                  join pai in _db.Pais on cde.CdePaiSigla equals pai.PaiSigla into pais
                                  from pai in pais.DefaultIfEmpty()
                                  where p.PacReg == paciente
                                  select new DtoPacienteTomador
                                  {
                                      Pac = p,
                                      Pdc = pdc,
                                      Cde = cde,
                                      Pai = pai
                                  })
            .ToListAsync();

        // An unknown register gives an empty DTO rather than null.
        if (pacienteInfo.Count > 0)
        {
            return pacienteInfo.FirstOrDefault();
        }
        else
        {
            return new DtoPacienteTomador { };
        }
    }

}
