using APIUtils.Database.Smart.Repository.Generics;
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class NflSqlServerOracleRepository : RepositorySqlServerOracleNotas<Nfl>, INflSqlServerOracleRepository, INflRepository
{
    private NotasDbContext _db;

    public async Task<string> GetStatusNotaById(string id)
    {
        var nota = await GetById(id);
        return nota.NflRpsStatus;
    }

    public async Task<DtoNotas> GetForNota(string serie, int numero)
    {
        var data = await _db.Nfls
            .Select(s => new DtoNotas
            {
                Id = s.NflNtId,
                Serie = s.NflSerie,
                Numero = s.NflNum,
                EmpresaId = s.NflEmpCod,
                Status = s.NflRpsStatus
            })
            .Where(w => w.Serie == serie && w.Numero == numero)
            .ToListAsync();

        if (data.Count > 0)
        {
            return data.FirstOrDefault();
        }
        else
        {
            return new DtoNotas();
        }
    }

    public async Task<Nfl> GetByKey(string serie, int numero)
    {
        var result = await _db.Nfls
            .Where(n => n.NflSerie == serie && n.NflNum == numero)
            .ToListAsync();
        return result.FirstOrDefault();
    }

    public async Task<Nfl> GetById(string id)
    {
        var result = await _db.Nfls
            .Where(nfl => nfl.NflNtId == id)
            .ToListAsync();
        return result.FirstOrDefault();
    }

    public async Task<Nfl> GetByIdIntegracao(string id)
    {
        var parts = id.Split('.');
        if (parts.Length < 2 || !int.TryParse(parts[1], out var numero))
        {
            throw new ArgumentException("ID format is invalid. Expected format: 'serie.numero'");
        }
        
        var serie = parts[0];
        
        var result = await _db.Nfls
            .Where(nfl => nfl.NflSerie == serie && nfl.NflNum == numero)
            .ToListAsync();
        return result.FirstOrDefault();
    }

    public async Task<bool> IsEmpresaEmissoraViaUpload(string serie, int numero)
    {
        List<int?> empUploads = await _db.Nfls
            .Where(n => n.NflSerie == serie && n.NflNum == numero)
            .Select(s => s.NflEmpEmiUploadCod)
            .ToListAsync();
        return empUploads.FirstOrDefault() != null;
    }

    public async Task<DtoCancelamento> GetDadosCancelamento(string serie, int numero)
    {
        var data = await _db.Nfls
            .Select(s => new DtoCancelamento
            {
                Serie = s.NflSerie,
                Numero = s.NflNum,
                EmpresaId = s.NflEmpCod,
                Status = s.NflRpsStatus,
                Protocolo = s.NflRpsProtocolo,
                Guid = s.NflNfTssId,
                Requestid = s.NflNfTssIdSolicitacao,
                CroId = s.NflCroId,
                ErpEvtId = s.NflErpEvtId,
            })
            .Where(w => w.Serie == serie && w.Numero == numero)
            .ToListAsync();

        if (data.Count > 0)
        {
            return data.FirstOrDefault();
        }
        else
        {
            return new DtoCancelamento();
        }
    }

    public async Task<int?> GetEmpresaEmitenteByKey(string serie, int numero)
    {
        var empregados = await _db.Nfls
            .Where(e => e.NflSerie == serie && e.NflNum == numero)
            .Select(emp => emp.NflEmp2Cod)
            .ToListAsync();

        return empregados.FirstOrDefault();
    }

    public async Task<List<Nfl>> GetByProtocolo(string protocolo)
    {
        var nfls = await _db.Nfls
            .Where(nfl => nfl.NflRpsProtocolo == protocolo)
            .ToListAsync();
        return nfls;
    }
}
