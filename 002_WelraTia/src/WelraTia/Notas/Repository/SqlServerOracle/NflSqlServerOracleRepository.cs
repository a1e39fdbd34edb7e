/*
 * Reads Nfl rows and related data, found by serie and number, by NflNtId, by a "serie.numero"
 * string or by protocol. Several queries walk the same chain: from Nfl through NflStrEmissor to
 * Str, from StrEmpCod to Emp, then from Emp to EmpRenrorio to reach a note's company settings.
 * Single-result lookups load all matches and take the first, returning null or an empty DTO when
 * nothing matches. GetStatusNotaById builds on GetById.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Repository.SqlServerOracle;

public class NflSqlServerOracleRepository : RepositorySqlServerOracleNotas<Nfl>, INflSqlServerOracleRepository, INflRepository
{
    private NotasDbContext _db;

    public NflSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// Gives null when no Nfl has this NflNtId, because the null-conditional stops at the missing
    /// row.
    /// </summary>
    public async Task<string> GetStatusNotaById(string id)
    {
        var nota = await GetById(id);
        return nota?.NflRpsStatus;
    }

    public async Task<DtoNotas> GetForNota(string serie, int numero)
    {
        // Str, Emp and Cde are inner joins, so an Nfl lacking any of them yields no row and gets
        // the empty DtoNotas below. EmpRenrorio and Atv are left joins and may come back null.
        var data = await (from nfl in _db.Nfls
                          join str in _db.Strs on nfl.NflStrEmissor equals str.StrCod
                          join emp in _db.Emps on str.StrEmpCod equals (int?)emp.EmpCod
                          join empRenrorio in _db.EmpRenrorios on emp.EmpCod equals empRenrorio.EmpRenrorioEmpCod into empRenrorios
                          from empRenrorio in empRenrorios.DefaultIfEmpty()
                          join cde in _db.Cdes on emp.EmpCdeCod equals (decimal?)cde.CdeCod
                          join atv in _db.Atvs on nfl.NflAtvCod equals atv.AtvCod into atvs
                          from atv in atvs.DefaultIfEmpty()
                          where nfl.NflSerie == serie && nfl.NflNum == numero
                          select new DtoNotas
                          {
                              Nfl = nfl,
                              Str = str,
                              Emp = emp,
                              EmpRenrorio = empRenrorio,
                              Cde = cde,
                              Atv = atv
                          })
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

    /// <summary>
    /// Gives null when no Nfl has this serie and number. If several do, the first one loaded is
    /// returned.
    /// </summary>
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
        // Example: "A.12" gives serie "A" and numero 12. "A.12.3" also gives 12, because later
        // parts are ignored. "A" or "A.x" throws ArgumentException.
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
        // EmpRenrorio is an inner join here, so a note whose company has no settings row gives an
        // empty list, and the first value is null.
        List<int?> empUploads = await (from n in _db.Nfls
                                       join str in _db.Strs on n.NflStrEmissor equals str.StrCod
                                       join emp in _db.Emps on str.StrEmpCod equals (int?)emp.EmpCod
                                       join empRenrorio in _db.EmpRenrorios on emp.EmpCod equals empRenrorio.EmpRenrorioEmpCod
                                       where n.NflSerie == serie && n.NflNum == numero
                                       select empRenrorio.EmpRenrorioNtLayout)
            .ToListAsync();
        return empUploads.FirstOrDefault() == EnumNota.LayoutUpload;
    }

    public async Task<DtoCancelamento> GetDadosCancelamento(string serie, int numero)
    {
        // Needs the whole Nfl-Str-Emp-EmpRenrorio chain, and if any link is missing the result is
        // an empty DtoCancelamento. The reason code and text come from the note, while the
        // fixed-code and send flags come from the company settings.
        var data = await (from n in _db.Nfls
                          join str in _db.Strs on n.NflStrEmissor equals str.StrCod
                          join emp in _db.Emps on str.StrEmpCod equals (int?)emp.EmpCod
                          join empRenrorio in _db.EmpRenrorios on emp.EmpCod equals empRenrorio.EmpRenrorioEmpCod
                          where n.NflSerie == serie && n.NflNum == numero
                          select new { n, empRenrorio })
            .ToListAsync();

        if (data.Count > 0)
        {
            return new DtoCancelamento
            {
                CodigoMotivo = data[0].n.NflCancMotCod,
                MotivoCancelamento = data[0].n.NflMotivoCanc,
                CodigoMotivoFixo = data[0].empRenrorio.EmpRenrorioNtMotCancFixo,
                EnviaCodigoCancelamento = data[0].empRenrorio.EmpRenrorioNtMotCancEnvia
            };
        }
        else
        {
            return new DtoCancelamento();
        }
    }

    public async Task<int?> GetEmpresaEmitenteByKey(string serie, int numero)
    {
        // EmpCod is cast to int? so that no match returns null rather than 0.
        var empresas = await (from e in _db.Nfls
                                join str in _db.Strs on e.NflStrEmissor equals str.StrCod
                                join emp in _db.Emps on str.StrEmpCod equals (int?)emp.EmpCod
                                where e.NflSerie == serie && e.NflNum == numero
                                select (int?)emp.EmpCod)
            .ToListAsync();

        return empresas.FirstOrDefault();
    }

    /// <summary>
    /// Returns every Nfl with this protocol, possibly an empty list.
    /// </summary>
    public async Task<List<Nfl>> GetByProtocolo(string protocolo)
    {
        var nfls = await _db.Nfls
            .Where(nfl => nfl.NflRpsProtocolo == protocolo)
            .ToListAsync();
        return nfls;
    }
}
