using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public partial class MteSqlServerOracleRepository : RepositorySqlServerOracleNotas<Mte>, IMteSqlServerOracleRepository, IMteRepository
{
    private NotasDbContext _db;

    public async Task<DtoMteTomador> GetForTomadorByNflOrNflMedico(string serie, int numero)
    {
        var tomador = await FindByNfl(serie, numero);
        if (tomador.Count > 0)
        {
            return tomador.First();
        }
        else
        {
            return await GetForTomadorByNflMedico(serie, numero);
        }
    }
    public async Task<DtoMteTomador> GetForTomadorByNfl(string serie, int numero)
    {
        var tomador = await _db.Mtes
            .Select(m => new DtoMteTomador
            {
                MteCodigo = m.MteCodigo,
                MteNome = m.MteNome,
                MteEmail = m.MteEmail,
                MtePerJurId = m.MtePerJurId,
                MteNflSerie = m.MteNflSerie,
                MteNflNum = m.MteNflNum,
                MteTomador = m.MteTomador
            })
            .Where(w =>
                            w.MteTomador == "S" &&
                            w.MteNflSerie == serie &&
                            w.MteNflNum == numero
            )
            .ToListAsync();
            
        if (tomador.Count > 0)
        {
            return tomador.First();
        }
        else
        {
            return new DtoMteTomador() { };
        }
    }


}
