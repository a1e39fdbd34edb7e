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
        var pacienteInfo = await _db.Pacs
            .Select(p => new DtoPacienteTomador
            {
                PacienteId = p.PacCodigo,
                Nome = "PAC_" + p.PacCodigo,
                Email = "",
                IsJuridica = "N",
                CPFouCNPJ = ""
            })
            .Where(p => p.PacienteId == paciente)
            .ToListAsync();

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
