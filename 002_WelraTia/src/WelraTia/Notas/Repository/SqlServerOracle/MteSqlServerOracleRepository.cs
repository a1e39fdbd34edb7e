/*
 * Builds a DtoMteTomador for a serie and number by joining Mte rows to the Nfs row they point at,
 * then adding the linked Cde and, through that Cde, the Pai row. The two variants differ in how
 * the Nfs row is matched and in whether the Pac named in MteRespPacReg is added. Both load all
 * matching rows and return the first, or a new empty DTO when nothing matches, so callers never
 * get null.
 */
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

    public MteSqlServerOracleRepository(NotasDbContext db) : base(db)
    {
        _db = db;
    }

    /// <summary>
    /// Matches an Nfs whose NfsNflSerie/NfsNflNum pair or NfsNflSerieMedico/NfsNflNumMedico pair
    /// equals the arguments, so one call finds an Mte through either reference.
    /// </summary>
    public async Task<DtoMteTomador> GetForTomadorByNflOrNflMedico(string serie, int numero)
    {
        // The Nfs side is cast to nullable so both composite keys have the same anonymous type,
        // and Serie, Numero and Tipo must all match. Cde, Pai and Pac are left joins whose members
        // are null when the link is absent, while an Mte with no matching Nfs is dropped.
        var tomador = await (from m in _db.Mtes
                             join nfs in _db.Nfss on new { Serie = m.MteNfsSerie, Numero = m.MteNfsNumero, Tipo = m.MteNfsTipo }
                                              equals new { Serie = (string?)nfs.NfsSerie, Numero = (int?)nfs.NfsNumero, Tipo = (string?)nfs.NfsTipo }
                             join cde in _db.Cdes on m.MteCdeCod equals (decimal?)cde.CdeCod into cdes
                             from cde in cdes.DefaultIfEmpty()
                             join pai in _db.Pais on cde.CdePaiSigla equals pai.PaiSigla into pais
                             from pai in pais.DefaultIfEmpty()
                             join pac in _db.Pacs on m.MteRespPacReg equals (int?)pac.PacReg into pacs
                             from pac in pacs.DefaultIfEmpty()
                             where (nfs.NfsNflSerie == serie && nfs.NfsNflNum == numero)
                                || (nfs.NfsNflSerieMedico == serie && nfs.NfsNflNumMedico == numero)
                             select new DtoMteTomador
                             {
                                 Mte = m,
                                 Cde = cde,
                                 Pai = pai,
                                 PacResponsavel = pac
                             })
            .ToListAsync();

        // No ordering is applied, so with several matches the one returned is whichever the
        // database yields first.
        if (tomador.Count > 0)
        {
            return tomador.First();
        }
        else
        {
            return new DtoMteTomador() { };
        }
    }
    /// <summary>
    /// Works like the method above but matches only the NfsNflSerie/NfsNflNum pair and leaves
    /// PacResponsavel unset.
    /// </summary>
    public async Task<DtoMteTomador> GetForTomadorByNfl(string serie, int numero)
    {
        var tomador = await (from m in _db.Mtes
                             join nfs in _db.Nfss on new { Serie = m.MteNfsSerie, Numero = m.MteNfsNumero, Tipo = m.MteNfsTipo }
                                              equals new { Serie = (string?)nfs.NfsSerie, Numero = (int?)nfs.NfsNumero, Tipo = (string?)nfs.NfsTipo }
                             join cde in _db.Cdes on m.MteCdeCod equals (decimal?)cde.CdeCod into cdes
                             from cde in cdes.DefaultIfEmpty()
                             join pai in _db.Pais on cde.CdePaiSigla equals pai.PaiSigla into pais
                             from pai in pais.DefaultIfEmpty()
                             where nfs.NfsNflSerie == serie && nfs.NfsNflNum == numero
                             select new DtoMteTomador
                             {
                                 Mte = m,
                                 Cde = cde,
                                 Pai = pai
                             })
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
