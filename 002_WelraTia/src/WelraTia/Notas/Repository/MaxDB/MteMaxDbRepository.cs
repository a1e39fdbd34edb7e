/*
 * Loads the MTE record tied to an NFL note through its NFS row, together with the matching CDE,
 * PAI and, in one method, PAC data. Each method builds one SELECT that joins its own column list
 * with the lists from the injected repositories. MTE is joined to NFS on serie, number and type,
 * then CDE, PAI and PAC are left-joined. After the query, the related parts come from TrataRetorno
 * calls and are packed with Mte into a DTOMteTomador.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
    public class MteMaxDbRepository : ConnectionMaxDbRepository, IMteMaxDbRepository
    {
        /// <summary>
        /// These repositories are read only for their column lists, which are spliced into the
        /// joined SELECT.
        /// </summary>
        private ICdeMaxDbRepository cdeRepository;
        private IPaiMaxDbRepository paiRepository;
        private IPacMaxDbRepository pacRepository;

        public MteMaxDbRepository(TransactionContextMaxDb ctx, ICdeMaxDbRepository cdeRepository, IPaiMaxDbRepository paiRepository, IPacMaxDbRepository pacRepository) : base(ctx)
        {
            this.cdeRepository = cdeRepository;
            this.paiRepository = paiRepository;
            this.pacRepository = pacRepository;
        }

        public string GetColunasSelect()
        {
            return @"MTE.MTE_SERIE AS MteSerie,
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
          MTE.MTE_RESP_FONE AS MteRespFone";
        }

        /// <summary>
        /// Matches an NFS row on either its regular NFL pair or its medico pair, e.g. serie "A" and
        /// numero 10 match NFS_NFL_SERIE='A' AND NFS_NFL_NUM=10, or the same values in the medico
        /// columns. With no ORDER BY, the row picked when several match is not fixed.
        /// </summary>
        public async Task<DTOMteTomador> GetForTomadorByNflOrNflMedico(string serie, int numero)
        {
            // The serie is escaped once here and used in both branches of the WHERE.
            var serieSql = serie?.Replace("'", "''");

            // The inner JOIN drops MTE rows with no matching NFS. The LEFT JOINs keep MTE when
            // CDE, PAI or PAC is missing. PAI is reached through CDE, so a missing CDE also leaves
            // PAI empty.
            var sql =
                $@"SELECT {GetColunasSelect()},
                            {cdeRepository.GetColunasSelect()},
                            {paiRepository.GetColunasSelect()},
                            {pacRepository.GetColunasSelect()}
                    FROM MTE
                         JOIN NFS ON MTE.MTE_NFS_SERIE = NFS.NFS_SERIE
                                 AND MTE.MTE_NFS_NUMERO = NFS.NFS_NUMERO
                                 AND MTE.MTE_NFS_TIPO = NFS.NFS_TIPO
                         LEFT JOIN CDE ON MTE.MTE_CDE_COD = CDE.CDE_COD
                         LEFT JOIN PAI ON CDE.CDE_PAI_SIGLA = PAI.PAI_SIGLA
                         LEFT JOIN PAC ON MTE.MTE_RESP_PAC_REG = PAC.PAC_REG
                    WHERE ((NFS.NFS_NFL_SERIE = '{serieSql}' AND NFS.NFS_NFL_NUM = {numero})
                        OR (NFS.NFS_NFL_SERIE_MEDICO = '{serieSql}' AND NFS.NFS_NFL_NUM_MEDICO = {numero}))";

            // Mte is null when no row matches.
            var mte = await QueryFirstOrDefaultAsync<Mte>(sql);

            // The TrataRetorno calls come in the order Cde, Pai, Pac, the same order in which
            // their column lists appear in the SELECT.
            var cde = TrataRetorno<Cde>();
            var pai = TrataRetorno<Pai>();
            var pacResponsavel = TrataRetorno<Pac>();

            return new DTOMteTomador
            {
                Mte = mte,
                Cde = cde,
                Pai = pai,
                PacResponsavel = pacResponsavel
            };
        }

        /// <summary>
        /// Same as the method above, but it matches only the regular NFL pair and has no PAC join,
        /// so PacResponsavel keeps its default value.
        /// </summary>
        public async Task<DTOMteTomador> GetForTomadorByNfl(string serie, int numero)
        {
            var sql =
                $@"SELECT {GetColunasSelect()},
                            {cdeRepository.GetColunasSelect()},
                            {paiRepository.GetColunasSelect()}
                    FROM MTE
                         JOIN NFS ON MTE.MTE_NFS_SERIE = NFS.NFS_SERIE
                                 AND MTE.MTE_NFS_NUMERO = NFS.NFS_NUMERO
                                 AND MTE.MTE_NFS_TIPO = NFS.NFS_TIPO
                         LEFT JOIN CDE ON MTE.MTE_CDE_COD = CDE.CDE_COD
                         LEFT JOIN PAI ON CDE.CDE_PAI_SIGLA = PAI.PAI_SIGLA
                    WHERE NFS.NFS_NFL_SERIE = '{serie?.Replace("'", "''")}'
                      AND NFS.NFS_NFL_NUM = {numero}";

            // Mte is null when no row matches.
            var mte = await QueryFirstOrDefaultAsync<Mte>(sql);

            // As above, the TrataRetorno calls follow the order of the spliced column lists: Cde,
            // then Pai.
            var cde = TrataRetorno<Cde>();
            var pai = TrataRetorno<Pai>();

            return new DTOMteTomador
            {
                Mte = mte,
                Cde = cde,
                Pai = pai
            };
        }

    }
}
