/*
 * Reads and writes rows of the NFL table over ODBC by building SQL text with values interpolated
 * directly into it. Single quotes are escaped, and numbers and dates are formatted invariantly.
 * Lookups go by NFL_NT_ID, by the NFL_SERIE plus NFL_NUM pair, or by protocol, and aliased columns
 * are mapped onto Nfl and related models. GetForNota, the upload check and the cancelation data
 * join NFL through STR and EMP to EMP_RENRORIO, CDE and ATV, borrowing column lists from the
 * injected repositories. Writes run synchronously by waiting on the base class's ExecuteAsync,
 * with the TransactionContextOdbc handed to the base constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using APIUtils.Database.Smart.Repository;
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Repository.Odbc
{
    /// <summary>
    /// Rows are addressed either by NFL_NT_ID or by the pair NFL_SERIE plus NFL_NUM. Delete,
    /// Update, GetByKey and GetByIdIntegracao all filter on that same pair, so both parts are
    /// needed to pick out one row.
    /// </summary>
    public class NflOdbcRepository : ConnectionOdbcRepository, INflOdbcRepository
    {
        /// <summary>
        /// The five injected repositories are used only for their GetColunasSelect lists, which are
        /// spliced into the joined SELECTs below. None of their query methods are called from here.
        /// </summary>
        IStrOdbcRepository strRepository;
        IEmpOdbcRepository empRepository;
        IEmpRenrorioOdbcRepository empRenrorioRepository;
        ICdeOdbcRepository cdeRepository;
        IAtvOdbcRepository atvRepository;

        public NflOdbcRepository(TransactionContextOdbc ctx, IStrOdbcRepository strRepository, IEmpOdbcRepository empRepository, IEmpRenrorioOdbcRepository empRenrorioRepository, ICdeOdbcRepository cdeRepository, IAtvOdbcRepository atvRepository) : base(ctx)
        {
            this.strRepository = strRepository;
            this.empRepository = empRepository;
            this.empRenrorioRepository = empRenrorioRepository;
            this.cdeRepository = cdeRepository;
            this.atvRepository = atvRepository;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. A null stays null, and interpolating that null into '{...}' gives the
        /// empty literal ''.
        /// </summary>
        private static string EscapaAspas(string valor)
        {
            return valor?.Replace("'", "''");
        }

        /// <summary>
        /// The column list and the VALUES list must stay in the same order, so adding a column
        /// means editing both lists at the same position. Non-nullable fields are quoted inline
        /// here. Nullable ones go through the Insere*SeNulo helpers and get no surrounding quotes
        /// from this method.
        /// </summary>
        public void Add(Nfl tabela)
        {
            // NflRpsMensagem and NflObs have their quotes removed rather than doubled, so those
            // characters do not survive a reread. Decimals use InvariantCulture, so 1234.5 is
            // written as 1234.5, not as 1234,5 as a comma-decimal culture would print it, which
            // SQL would read as two values. Dates use yyyy-MM-dd HH:mm:ss in 24-hour form,
            // dropping fractions of a second.
            string sql = @$"INSERT INTO NFL (NFL_SERIE,
                                      NFL_NUM,
                                      NFL_RPS_SERIE,
                                      NFL_RPS_NUMERO,
                                      NFL_STR_EMISSOR,
                                      NFL_DT_EMISSAO,
                                      NFL_DT_VCTO,
                                      NFL_NT_ID,
                                      NFL_NT_CANCELAMENTO_PROTOCOLO,
                                      NFL_RPS_STATUS,
                                      NFL_RPS_PROTOCOLO,
                                      NFL_RPS_PROTOCOLO_DTHR,
                                      NFL_RPS_MENSAGEM,
                                      NFL_EMP_COD,
                                      NFL_STATUS,
                                      NFL_TIPO,
                                      NFL_TOMADOR_NOME,
                                      NFL_IND_PAC_RESP,
                                      NFL_PAC_REG,
                                      NFL_TOMADOR_TIPO_DOC,
                                      NFL_TOMADOR_DOC,
                                      NFL_TOMADOR_INSC_MUNIC,
                                      NFL_TOMADOR_INSC_EST,
                                      NFL_TOMADOR_TELEFONE,
                                      NFL_TOMADOR_EMAIL,
                                      NFL_TOMADOR_END,
                                      NFL_TOMADOR_END_NUM,
                                      NFL_TOMADOR_BAIRRO,
                                      NFL_TOMADOR_END_COMPL,
                                      NFL_TOMADOR_CEP,
                                      NFL_TOMADOR_CIDADE,
                                      NFL_TOMADOR_UF,
                                      NFL_NT_DATAHORA_ENVIO,
                                      NFL_VALOR,
                                      NFL_DESCONTO_INCONDICIONAL,
                                      NFL_DESCONTO,
                                      NFL_IMP_PIS,
                                      NFL_IMP_PIS_RET,
                                      NFL_IMP_COFINS,
                                      NFL_IMP_COFINS_RET,
                                      NFL_IMP_CSSL_RET,
                                      NFL_IMP_CSSL,
                                      NFL_IMP_INSS,
                                      NFL_IMP_INSS_RET,
                                      NFL_IMP_IRRF,
                                      NFL_IMP_IRRF_RET,
                                      NFL_ISS_RET,
                                      NFL_ISS,
                                      NFL_CTI_ITEM_SERV,
                                      NFL_CTI_COD_TRIB,
                                      NFL_ATV_COD,
                                      NFL_OBS,
                                      NFL_IMPOSTOS,
                                      NFL_JUROS_MULTA,
                                      NFL_USR_LOGIN,
                                      NFL_RPS_REAPROVEITAR,
                                      NFL_NT_STATUS_UPLOAD)
                             VALUES ( '{EscapaAspas(tabela.NflSerie)}',
                                      {tabela.NflNum},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflRpsSerie))},
                                      {InsereIntegerSeNulo(tabela.NflRpsNumero)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflStrEmissor))},
                                      '{tabela.NflDtEmissao:yyyy-MM-dd HH:mm:ss}',
                                      '{tabela.NflDtVcto:yyyy-MM-dd HH:mm:ss}',
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflNtId))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflNtCancelamentoProtocolo))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflRpsStatus))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflRpsProtocolo))},
                                      {InsereDateTimeSeNulo(tabela.NflRpsProtocoloDthr)},
                                      {InsereStringSeNulo(tabela.NflRpsMensagem?.Replace("'", ""))},
                                      {tabela.NflEmpCod},
                                      '{EscapaAspas($"{tabela.NflStatus}")}',
                                      '{EscapaAspas($"{tabela.NflTipo}")}',
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorNome))},
                                      '{EscapaAspas($"{tabela.NflIndPacResp}")}',
                                      {InsereIntegerSeNulo(tabela.NflPacReg)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorTipoDoc))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorDoc))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorInscMunic))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorInscEst))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorTelefone))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorEmail))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorEnd))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorEndNum))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorBairro))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorEndCompl))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorCep))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorCidade))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflTomadorUf))},
                                      {InsereDateTimeSeNulo(tabela.NflNtDatahoraEnvio)},
                                      {tabela.NflValor.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                      {tabela.NflDescontoIncondicional.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                      {tabela.NflDesconto.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                      {InsereDecimalSeNulo(tabela.NflImpPis)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflImpPisRet))},
                                      {InsereDecimalSeNulo(tabela.NflImpCofins)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflImpCofinsRet))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflImpCsslRet))},
                                      {InsereDecimalSeNulo(tabela.NflImpCssl)},
                                      {InsereDecimalSeNulo(tabela.NflImpInss)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflImpInssRet))},
                                      {InsereDecimalSeNulo(tabela.NflImpIrrf)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflImpIrrfRet))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflIssRet))},
                                      {InsereDecimalSeNulo(tabela.NflIss)},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflCtiItemServ))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflCtiCodTrib))},
                                      {InsereStringSeNulo(EscapaAspas(tabela.NflAtvCod))},
                                      {InsereStringSeNulo(tabela.NflObs?.Replace("'", ""))},
                                      {tabela.NflImpostos.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                      {tabela.NflJurosMulta.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                      '{EscapaAspas($"{tabela.NflUsrLogin}")}',
                                      '{EscapaAspas($"{tabela.NflRpsReaproveitar}")}',
                                      {InsereIntegerSeNulo(tabela.NflNtStatusUpload)})";

            // Wait blocks until the statement finishes, and a failure surfaces as an
            // AggregateException wrapping the underlying error.
            ExecuteAsync(sql).Wait();
        }

        /// <summary>
        /// Removes the row matching the serie and numero key. When no row matches, the statement
        /// simply deletes nothing.
        /// </summary>
        public void Delete(Nfl tabela)
        {
            string sql = @$"DELETE FROM NFL
                     WHERE NFL_SERIE = '{EscapaAspas(tabela.NflSerie)}'
                       AND NFL_NUM   = {tabela.NflNum}";

            ExecuteAsync(sql).Wait();
        }

        /// <summary>
        /// Matches on NFL_NT_ID, not on the serie/numero key. If several rows share an id, only the
        /// first one returned is used. GetStatusNotaById relies on this returning null when nothing
        /// matches.
        /// </summary>
        public async Task<Nfl> GetById(string id)
        {
            string sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_NT_ID = '{EscapaAspas(id)}'";

            var tabela = await QueryFirstOrDefaultAsync<Nfl>(sql);
            return tabela;
        }

        /// <summary>
        /// Expects an id shaped serie.numero, so A1.42 gives serie A1 and numero 42. Text after a
        /// second dot is ignored. An id with no dot throws IndexOutOfRangeException, and a
        /// non-numeric numero throws FormatException from int.Parse.
        /// </summary>
        public async Task<Nfl> GetByIdIntegracao(string id)
        {
            var splittedId = id.Split('.');
            string serie = splittedId[0];
            int numero = int.Parse(splittedId[1]);

            string sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var tabela = await QueryFirstOrDefaultAsync<Nfl>(sql);
            return tabela;
        }

        /// <summary>
        /// Finds the company through the issuing STR row, following NFL_STR_EMISSOR to STR and then
        /// STR_EMP_COD to EMP, rather than reading the NFL_EMP_COD stored on the note. Only EMP
        /// columns are selected, so the row maps onto Emp.
        /// </summary>
        public async Task<int?> GetEmpresaEmitenteByKey(string serie, int numero)
        {
            string sql = @$"SELECT {empRepository.GetColunasSelect()}
                    FROM NFL
                         JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                         JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var retorno = await QueryFirstOrDefaultAsync<Emp>(sql);

            return retorno.EmpCod;
        }

        /// <summary>
        /// Same query as GetByIdIntegracao, but it takes the serie and numero as separate arguments
        /// instead of parsing them from one string.
        /// </summary>
        public async Task<Nfl> GetByKey(string serie, int numero)
        {
            string sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var tabela = await QueryFirstOrDefaultAsync<Nfl>(sql);
            return tabela;
        }

        /// <summary>
        /// A protocol can cover several rows, so all matches are returned as a list. The list is
        /// empty when nothing matches.
        /// </summary>
        public async Task<List<Nfl>> GetByProtocolo(string protocolo)
        {
            string sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_RPS_PROTOCOLO = '{EscapaAspas(protocolo)}'";

            var tabela = await QueryAsync<Nfl>(sql);
            return tabela.ToList();
        }

        /// <summary>
        /// Each column is aliased to the matching Nfl property name so query results map by name.
        /// GetForNota prefixes this list to the STR and EMP lists, so aliases must not clash with
        /// theirs. The list includes columns that Add never writes, such as NFL_MOTIVO_CANC and
        /// NFL_CANC_MOT_COD, which GetDadosCancelamento reads.
        /// </summary>
        public string GetColunasSelect()
        {
            return @"NFL.NFL_SERIE AS NflSerie,
          NFL.NFL_NUM AS NflNum,
          NFL.NFL_RPS_SERIE AS NflRpsSerie,
          NFL.NFL_RPS_NUMERO AS NflRpsNumero,
          NFL.NFL_STR_EMISSOR AS NflStrEmissor,
          NFL.NFL_DT_EMISSAO AS NflDtEmissao,
          NFL.NFL_DT_VCTO AS NflDtVcto,
          NFL.NFL_NT_ID AS NflNtId,
          NFL.NFL_NT_CANCELAMENTO_PROTOCOLO AS NflNtCancelamentoProtocolo,
          NFL.NFL_RPS_STATUS AS NflRpsStatus,
          NFL.NFL_RPS_PROTOCOLO AS NflRpsProtocolo,
          NFL.NFL_RPS_PROTOCOLO_DTHR AS NflRpsProtocoloDthr,
          NFL.NFL_RPS_MENSAGEM AS NflRpsMensagem,
          NFL.NFL_EMP_COD AS NflEmpCod,
          NFL.NFL_STATUS AS NflStatus,
          NFL.NFL_TIPO AS NflTipo,
          NFL.NFL_TOMADOR_NOME AS NflTomadorNome,
          NFL.NFL_IND_PAC_RESP AS NflIndPacResp,
          NFL.NFL_PAC_REG AS NflPacReg,
          NFL.NFL_TOMADOR_TIPO_DOC AS NflTomadorTipoDoc,
          NFL.NFL_TOMADOR_DOC AS NflTomadorDoc,
          NFL.NFL_TOMADOR_INSC_MUNIC AS NflTomadorInscMunic,
          NFL.NFL_TOMADOR_INSC_EST AS NflTomadorInscEst,
          NFL.NFL_TOMADOR_TELEFONE AS NflTomadorTelefone,
          NFL.NFL_TOMADOR_EMAIL AS NflTomadorEmail,
          NFL.NFL_TOMADOR_END AS NflTomadorEnd,
          NFL.NFL_TOMADOR_END_NUM AS NflTomadorEndNum,
          NFL.NFL_TOMADOR_BAIRRO AS NflTomadorBairro,
          NFL.NFL_TOMADOR_END_COMPL AS NflTomadorEndCompl,
          NFL.NFL_TOMADOR_CEP AS NflTomadorCep,
          NFL.NFL_TOMADOR_CIDADE AS NflTomadorCidade,
          NFL.NFL_TOMADOR_UF AS NflTomadorUf,
          NFL.NFL_NT_DATAHORA_ENVIO AS NflNtDatahoraEnvio,
          NFL.NFL_VALOR AS NflValor,
          NFL.NFL_DESCONTO_INCONDICIONAL AS NflDescontoIncondicional,
          NFL.NFL_DESCONTO AS NflDesconto,
          NFL.NFL_IMP_PIS AS NflImpPis,
          NFL.NFL_IMP_PIS_RET AS NflImpPisRet,
          NFL.NFL_IMP_COFINS AS NflImpCofins,
          NFL.NFL_IMP_COFINS_RET AS NflImpCofinsRet,
          NFL.NFL_IMP_CSSL_RET AS NflImpCsslRet,
          NFL.NFL_IMP_CSSL AS NflImpCssl,
          NFL.NFL_IMP_INSS AS NflImpInss,
          NFL.NFL_IMP_INSS_RET AS NflImpInssRet,
          NFL.NFL_IMP_IRRF AS NflImpIrrf,
          NFL.NFL_IMP_IRRF_RET AS NflImpIrrfRet,
          NFL.NFL_ISS_RET AS NflIssRet,
          NFL.NFL_ISS AS NflIss,
          NFL.NFL_CTI_ITEM_SERV AS NflCtiItemServ,
          NFL.NFL_CTI_COD_TRIB AS NflCtiCodTrib,
          NFL.NFL_ATV_COD AS NflAtvCod,
          NFL.NFL_OBS AS NflObs,
          NFL.NFL_IMPOSTOS AS NflImpostos,
          NFL.NFL_IMPOSTOS_RET as NflImpostosRet,
          NFL.NFL_JUROS_MULTA AS NflJurosMulta,
          NFL.NFL_USR_LOGIN AS NflUsrLogin,
          NFL.NFL_RPS_REAPROVEITAR AS NflRpsReaproveitar,
          NFL.NFL_DTHR_CANC AS NflDthrCanc,
          NFL.NFL_USR_LOGIN_CANC AS NflUsrLoginCanc,
          NFL.NFL_NT_STATUS_UPLOAD AS NflNtStatusUpload,
          NFL.NFL_MOTIVO_CANC AS NflMotivoCanc,
          NFL.NFL_CANC_MOT_COD AS NflCancMotCod";
        }
        
        /// <summary>
        /// Gathers the note and its related rows for one serie/numero in two queries. Both queries
        /// share the same FROM and WHERE, and the results are returned together in one DtoNotas.
        /// </summary>
        public async Task<DtoNotas> GetForNota(string serie, int numero)
        {
            // Inner joins on STR, EMP and CDE mean a note lacking its issuing STR, that STR's EMP,
            // or the EMP's CDE returns no row at all. EMP_RENRORIO and ATV are left joins, so
            // their columns come back null when unmatched instead of dropping the note.
            var sqlWhere = $@"
                    FROM NFL
                         JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                         JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                         LEFT JOIN EMP_RENRORIO ON EMP.EMP_COD = EMP_RENRORIO.EMP_RENRORIO_EMP_COD
                         JOIN CDE ON EMP.EMP_CDE_COD = CDE.CDE_COD
                         LEFT JOIN ATV ON NFL.NFL_ATV_COD = ATV.ATV_COD
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            // The first query selects NFL, STR and EMP columns together, but its result is typed
            // as Nfl.
            string sql = $"SELECT {GetColunasSelect()},\n" +
                            $"{strRepository.GetColunasSelect()},\n" +
                            $"{empRepository.GetColunasSelect()} ";
            sql = sql + " " + sqlWhere;

            var tabelaNfl = await QueryFirstOrDefaultAsync<Nfl>(sql);

            // TrataRetorno takes no argument, so Str and Emp can only come from state the base
            // class keeps after the query above. Keep both calls directly after that query and
            // before the next one runs.
            var tabelaStr = TrataRetorno<Str>();
            var tabelaEmp = TrataRetorno<Emp>();

            // The second query runs over the same joins for the CDE, EMP_RENRORIO and ATV columns.
            // It is read as Cde, and the other two models follow through TrataRetorno in the same
            // pattern.
            sql = $"SELECT {cdeRepository.GetColunasSelect()},\n" +
                        $"{empRenrorioRepository.GetColunasSelect()},\n" +
                        $"{atvRepository.GetColunasSelect()}";

            sql = sql + " " + sqlWhere;

            var tabelaCde = await QueryFirstOrDefaultAsync<Cde>(sql);

            var tabelaEmpRenrorio = TrataRetorno<EmpRenrorio>();
            var tabelaAtv = TrataRetorno<Atv>();

            return new DtoNotas
            {
                Nfl = tabelaNfl,
                Str = tabelaStr,
                Emp = tabelaEmp,
                EmpRenrorio = tabelaEmpRenrorio,
                Cde = tabelaCde,
                Atv = tabelaAtv,
            };
        }

        /// <summary>
        /// Returns NflRpsStatus of the note found by NFL_NT_ID, or null when GetById finds nothing.
        /// </summary>
        public async Task<string> GetStatusNotaById(string id)
        {
            var nfl = await GetById(id);

            return nfl?.NflRpsStatus;
        }

        /// <summary>
        /// The inner join on EMP_RENRORIO means a company without such a row yields no result, and
        /// the null-conditional turns that into false. The result is true only when
        /// EmpRenrorioNtLayout equals EnumNota.LayoutUpload.
        /// </summary>
        public async Task<bool> IsEmpresaEmissoraViaUpload(string serie, int numero)
        {
            string sql = @$"SELECT {empRenrorioRepository.GetColunasSelect()}
                     FROM NFL
                         JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                         JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                         JOIN EMP_RENRORIO ON EMP.EMP_COD = EMP_RENRORIO.EMP_RENRORIO_EMP_COD
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var empRenrorio = await QueryFirstOrDefaultAsync<EmpRenrorio>(sql);

            return empRenrorio?.EmpRenrorioNtLayout == EnumNota.LayoutUpload;
        }

        /// <summary>
        /// Runs two separate queries: the note by its key, and the issuing company's EMP_RENRORIO
        /// row reached through STR and EMP. Four fields are merged from the two results. A missing
        /// row leaves its fields null instead of throwing, thanks to the null-conditionals.
        /// </summary>
        public async Task<DtoCancelamento> GetDadosCancelamento(string serie, int numero)
        {
            string sql = @$"SELECT {GetColunasSelect()}
                     FROM NFL
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var tabelaNfl = await QueryFirstOrDefaultAsync<Nfl>(sql);

            sql = @$"SELECT {empRenrorioRepository.GetColunasSelect()}
                     FROM NFL
                         JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                         JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                         JOIN EMP_RENRORIO ON EMP.EMP_COD = EMP_RENRORIO.EMP_RENRORIO_EMP_COD
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

            var tabelaEmpRenrorio = await QueryFirstOrDefaultAsync<EmpRenrorio>(sql);

            var dadosCancelamento = new DtoCancelamento
            {
                CodigoMotivo = tabelaNfl?.NflCancMotCod,
                MotivoCancelamento = tabelaNfl?.NflMotivoCanc,
                CodigoMotivoFixo = tabelaEmpRenrorio?.EmpRenrorioNtMotCancFixo,
                EnviaCodigoCancelamento = tabelaEmpRenrorio?.EmpRenrorioNtMotCancEnvia
            };

            return dadosCancelamento;
        }

        /// <summary>
        /// Rewrites only the status, RPS, NT, upload-status and cancel-time columns of the row
        /// matched by serie and numero. Tomador data, amounts, taxes, emissor, company and the
        /// cancel reason columns are not changed by this method.
        /// </summary>
        public void Update(Nfl tabela)
        {
            // NflRpsMensagem again has its quotes stripped rather than doubled, as in Add.
            // NflStatus is quoted inline, so it is written as text and never as NULL, and a null
            // status becomes ''.
            string sql = $@"UPDATE NFL
                    SET NFL_RPS_SERIE = {InsereStringSeNulo(EscapaAspas(tabela.NflRpsSerie))},
                        NFL_RPS_NUMERO = {InsereIntegerSeNulo(tabela.NflRpsNumero)},
                        NFL_NT_ID = {InsereStringSeNulo(EscapaAspas(tabela.NflNtId))},
                        NFL_NT_CANCELAMENTO_PROTOCOLO = {InsereStringSeNulo(EscapaAspas(tabela.NflNtCancelamentoProtocolo))},
                        NFL_RPS_STATUS = {InsereStringSeNulo(EscapaAspas(tabela.NflRpsStatus))},
                        NFL_RPS_PROTOCOLO = {InsereStringSeNulo(EscapaAspas(tabela.NflRpsProtocolo))},
                        NFL_RPS_PROTOCOLO_DTHR = {InsereDateTimeSeNulo(tabela.NflRpsProtocoloDthr)},
                        NFL_RPS_MENSAGEM = {InsereStringSeNulo(tabela.NflRpsMensagem?.Replace("'", ""))},
                        NFL_STATUS = '{EscapaAspas($"{tabela.NflStatus}")}',
                        NFL_NT_DATAHORA_ENVIO = {InsereDateTimeSeNulo(tabela.NflNtDatahoraEnvio)},
                        NFL_DTHR_CANC = {InsereDateTimeSeNulo(tabela.NflDthrCanc)},
                        NFL_NT_STATUS_UPLOAD = {InsereIntegerSeNulo(tabela.NflNtStatusUpload)}
                  WHERE NFL_SERIE = '{EscapaAspas(tabela.NflSerie)}'
                    AND NFL_NUM = {tabela.NflNum}";

            // base.ExecuteAsync is the same call that Add and Delete make, and Wait blocks here in
            // the same way.
            base.ExecuteAsync(sql).Wait();
        }
    }
}
