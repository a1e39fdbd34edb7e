/*
 * Loads the MTE data for an invoice's tomador, found through the NFS row that holds a given NFL
 * series and number. Each method builds one joined query from its own columns plus the CDE, PAI
 * and, in one case, PAC column lists. It keeps the first row as Mte and reads the related tables
 * through TrataRetorno calls that follow the query. Both methods always return a new
 * DtoMteTomador, even when nothing matches.
 */
using System;
using System.Threading.Tasks;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.DTO;

namespace WelraTia.Notas.Repository.Odbc;

public class MteOdbcRepository : ConnectionOdbcRepository, IMteOdbcRepository
{
    private ICdeOdbcRepository _cdeRepository;
    private IPaiOdbcRepository _paiRepository;
    private IPacOdbcRepository _pacRepository;

    public MteOdbcRepository(TransactionContextOdbc ctx, ICdeOdbcRepository cdeRepository, IPaiOdbcRepository paiRepository, IPacOdbcRepository pacRepository) : base(ctx)
    {
        _cdeRepository = cdeRepository;
        _paiRepository = paiRepository;
        _pacRepository = pacRepository;
    }

    /// <summary>
    /// The MTE. prefix keeps these names apart from the CDE, PAI and PAC columns in the same
    /// SELECT.
    /// </summary>
    public string GetColunasSelect()
    {
        return $@"MTE.MTE_SERIE AS MteSerie,
          MTE.MTE_SEQ AS MteSeq,
          MTE.MTE_IND_PAC_RESP AS MteIndPacResp,
          MTE.MTE_FIS_JUR AS MteFisJur,
          MTE.MTE_NFS_SERIE AS MteNfsSerie,
          MTE.MTE_NFS_TIPO AS MteNfsTipo,
          MTE.MTE_NFS_NUMERO AS MteNfsNumero,
          MTE.MTE_NUM_CPF AS MteNumCpf,
          MTE.MTE_NUM_CGC AS MteNumCgc,
          MTE.MTE_RESP_NOME AS MteRespNome,
          MTE.MTE_RESP_ENDER AS MteRespEnder,
          MTE.MTE_RESP_END_NUM AS MteRespEndNum,
          MTE.MTE_RESP_BAIRRO AS MteRespBairro,
          MTE.MTE_RESP_CEP AS MteRespCep,
          MTE.MTE_CDE_COD AS MteCdeCod,
          MTE.MTE_RESP_EMAIL AS MteRespEmail,
          MTE.MTE_INSC_MUN AS MteInscMun,
          MTE.MTE_INSC_EST AS MteInscEst,
          MTE.MTE_RESP_PAC_REG AS MteRespPacReg,
          MTE.MTE_RESP_FONE AS MteRespFone,
          MTE.MTE_PAC_REG AS MtePacReg";
    }

    /// <summary>
    /// Matches NFS on either the regular NFL pair or the medico pair, using the same values for
    /// both. For example, serie A and numero 10 find NFS rows with NFS_NFL_SERIE A and NFS_NFL_NUM
    /// 10, or NFS_NFL_SERIE_MEDICO A and NFS_NFL_NUM_MEDICO 10.
    /// </summary>
    public async Task<DtoMteTomador?> GetForTomadorByNflOrNflMedico(string serie, int numero)
    {
        // The inner join on series, number and type drops MTE rows without that NFS row. PAI is
        // reached only through CDE, so a missing city also leaves the country empty. PAC is linked
        // by the responsible PAC_REG.
        string sql = $@"SELECT {GetColunasSelect()},
                            {_cdeRepository.GetColunasSelect()},
                            {_paiRepository.GetColunasSelect()},
                            {_pacRepository.GetColunasSelect()}
                    FROM MTE
                         JOIN NFS ON MTE.MTE_NFS_SERIE = NFS.NFS_SERIE
                                 AND MTE.MTE_NFS_NUMERO = NFS.NFS_NUMERO
                                 AND MTE.MTE_NFS_TIPO = NFS.NFS_TIPO
                         LEFT JOIN CDE ON MTE.MTE_CDE_COD = CDE.CDE_COD
                         LEFT JOIN PAI ON CDE.CDE_PAI_SIGLA = PAI.PAI_SIGLA
                         LEFT JOIN PAC ON MTE.MTE_RESP_PAC_REG = PAC.PAC_REG
                    WHERE ((NFS.NFS_NFL_SERIE = '{serie?.Replace("'", "''")}' AND NFS.NFS_NFL_NUM = {numero})
                        OR (NFS.NFS_NFL_SERIE_MEDICO = '{serie?.Replace("'", "''")}' AND NFS.NFS_NFL_NUM_MEDICO = {numero}))";
        Mte? tabela = await QueryFirstOrDefaultAsync<Mte>(sql);

        // These calls run no SQL of their own and must stay after the query above.
        Cde? tabelaCde = TrataRetorno<Cde>();
        Pai? tabelaPai = TrataRetorno<Pai>();
        Pac? tabelaPac = TrataRetorno<Pac>();

        return new DtoMteTomador()
        {
            Mte = tabela,
            Cde = tabelaCde,
            Pai = tabelaPai,
            PacResponsavel = tabelaPac
        };
    }

    /// <summary>
    /// Like GetForTomadorByNflOrNflMedico, but it checks only the regular NFL columns and neither
    /// joins nor selects PAC, so PacResponsavel is left unset.
    /// </summary>
    public async Task<DtoMteTomador?> GetForTomadorByNfl(string serie, int numero)
    {
        string sql = $@"SELECT {GetColunasSelect()},
                            {_cdeRepository.GetColunasSelect()},
                            {_paiRepository.GetColunasSelect()}
                    FROM MTE
                         JOIN NFS ON MTE.MTE_NFS_SERIE = NFS.NFS_SERIE
                                 AND MTE.MTE_NFS_NUMERO = NFS.NFS_NUMERO
                                 AND MTE.MTE_NFS_TIPO = NFS.NFS_TIPO
                         LEFT JOIN CDE ON MTE.MTE_CDE_COD = CDE.CDE_COD
                         LEFT JOIN PAI ON CDE.CDE_PAI_SIGLA = PAI.PAI_SIGLA
                    WHERE NFS.NFS_NFL_SERIE = '{serie?.Replace("'", "''")}'
                      AND NFS.NFS_NFL_NUM = {numero}";
        Mte? tabela = await QueryFirstOrDefaultAsync<Mte>(sql);

        Cde? tabelaCde = TrataRetorno<Cde>();
        Pai? tabelaPai = TrataRetorno<Pai>();

        return new DtoMteTomador()
        {
            Mte = tabela,
            Cde = tabelaCde,
            Pai = tabelaPai
        };
    }
}
