/*
 * Reads and writes rows of the NFL table on a MaxDB connection. It does this by building SQL text
 * with each value written straight into the statement. The static Insere…SeNulo helpers turn
 * nullable values into SQL literals or NULL, doubling quotes and writing numbers in invariant
 * format. Add and Update share these helpers, so both write the same literal forms.
 * GetColunasSelect aliases the NFL columns to Nfl property names and is reused by GetById,
 * GetByKey and GetForNota. GetForNota also splices in the column lists of the injected
 * repositories to load a nota and its related rows in two queries.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using System.Globalization;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB;

/// <summary>
/// The transaction context is handed to the base connection repository, which supplies
/// ExecuteAsync, QueryFirstOrDefaultAsync and TrataRetorno to the methods below.
/// </summary>
public class NflMaxDbRepository(TransactionContextMaxDb ctx,
                                IStrMaxDbRepository strRepository,
                                IEmpMaxDbRepository empRepository,
                                IEmpRenrorioMaxDbRepository empRenrorioRepository,
                                ICdeMaxDbRepository cdeRepository,
                                IAtvMaxDbRepository atvRepository) : ConnectionMaxDbRepository(ctx), INflMaxDbRepository
{
    /// <summary>
    /// The five injected repositories are used only in GetForNota, where each one contributes its
    /// column list to a joined SELECT.
    /// </summary>
    private readonly IStrMaxDbRepository _strRepository = strRepository;
    private readonly IEmpMaxDbRepository _empRepository = empRepository;
    private readonly IEmpRenrorioMaxDbRepository _empRenrorioRepository = empRenrorioRepository;
    private readonly ICdeMaxDbRepository _cdeRepository = cdeRepository;
    private readonly IAtvMaxDbRepository _atvRepository = atvRepository;

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
    /// becomes it''s; null stays null, and a null placed inside a quoted slot prints as ''.
    /// </summary>
    private static string? EscapaAspas(string? valor)
        => valor?.Replace("'", "''");

    /// <summary>
    /// Null and empty both become the bare keyword NULL, so an empty string is never stored as '';
    /// any other value is escaped and then quoted, e.g. it's becomes 'it''s'.
    /// </summary>
    private static string InsereStringSeNulo(string? valor) 
        => !string.IsNullOrEmpty(valor) ? $"'{EscapaAspas(valor)}'" : "NULL";

    /// <summary>
    /// Integers carry no decimal or group separator, so a plain interpolation is enough: 42 gives
    /// 42, and null gives NULL.
    /// </summary>
    private static string InsereIntegerSeNulo(int? valor)
        => valor != null ? $"{valor}" : "NULL";

    /// <summary>
    /// Invariant culture keeps the period as the decimal separator, e.g. 1234.5m gives 1234.5 even
    /// under a culture that would print 1234,5; a comma there would be read by SQL as a separator
    /// between two values.
    /// </summary>
    private static string InsereDecimalSeNulo(decimal? valor)
        => valor != null ? $"{valor.Value.ToString(CultureInfo.InvariantCulture)}" : "NULL";

    /// <summary>
    /// Produces a quoted literal with four-digit year, 24-hour clock and seconds, or the bare NULL
    /// when there is no value.
    /// </summary>
    private static string InsereDateTimeSeNulo(DateTime? valor)
        => valor != null ? $"'{valor:yyyy-MM-dd HH:mm:ss}'" : "NULL"; //formato aceito pelo max

    /// <summary>
    /// Inserts one NFL row built from every column the entity writes; the two cancellation columns
    /// read by GetColunasSelect are not part of it.
    /// </summary>
    public void Add(Nfl tabela)
    {
        // Columns and VALUES are positional, so the n-th value lands in the n-th column; adding or
        // moving a column means changing both lists at the same place, plus Update and
        // GetColunasSelect. Fields quoted by hand, such as NflSerie and NflUsrLogin, go out as ''
        // when null rather than NULL. NflRpsMensagem and NflObs lose their quotes instead of
        // having them doubled, e.g. it's becomes its. NflObs is read without ?., so it must not be
        // null.
        var sql = @$"INSERT INTO NFL (NFL_SERIE,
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
                                      NFL_RPS_REAPROVEITAR)
                             VALUES ( '{EscapaAspas(tabela.NflSerie)}',
                                      {tabela.NflNum},
                                      {InsereStringSeNulo(tabela.NflRpsSerie)},
                                      {InsereIntegerSeNulo(tabela.NflRpsNumero)},
                                      {InsereStringSeNulo(tabela.NflStrEmissor)},
                                      '{tabela.NflDtEmissao:yyyy-MM-dd HH:mm:ss}',
                                      '{tabela.NflDtVcto:yyyy-MM-dd HH:mm:ss}',
                                      {InsereStringSeNulo(tabela.NflNtId)},
                                      {InsereStringSeNulo(tabela.NflNtCancelamentoProtocolo)},
                                      {InsereStringSeNulo(tabela.NflRpsStatus)},
                                      {InsereStringSeNulo(tabela.NflRpsProtocolo)},
                                      {InsereDateTimeSeNulo(tabela.NflRpsProtocoloDtHr)},
                                      {InsereStringSeNulo(tabela.NflRpsMensagem?.Replace("'", ""))},
                                      {tabela.NflEmpCod},
                                      '{EscapaAspas(Convert.ToString(tabela.NflStatus))}',
                                      '{EscapaAspas(Convert.ToString(tabela.NflTipo))}',
                                      {InsereStringSeNulo(tabela.NflTomadorNome)},
                                      '{EscapaAspas(Convert.ToString(tabela.NflIndPacResp))}',
                                      {InsereIntegerSeNulo(tabela.NflPacReg)},
                                      {InsereStringSeNulo(tabela.NflTomadorTipoDoc)},
                                      {InsereStringSeNulo(tabela.NflTomadorDoc)},
                                      {InsereStringSeNulo(tabela.NflTomadorInscMunic)},
                                      {InsereStringSeNulo(tabela.NflTomadorInscEst)},
                                      {InsereStringSeNulo(tabela.NflTomadorTelefone)},
                                      {InsereStringSeNulo(tabela.NflTomadorEmail)},
                                      {InsereStringSeNulo(tabela.NflTomadorEnd)},
                                      {InsereStringSeNulo(tabela.NflTomadorEndNum)},
                                      {InsereStringSeNulo(tabela.NflTomadorBairro)},
                                      {InsereStringSeNulo(tabela.NflTomadorEndCompl)},
                                      {InsereStringSeNulo(tabela.NflTomadorCep)},
                                      {InsereStringSeNulo(tabela.NflTomadorCidade)},
                                      {InsereStringSeNulo(tabela.NflTomadorUf)},
                                      {InsereDateTimeSeNulo(tabela.NflNtDataHoraEnvio)},
                                      {tabela.NflValor.ToString(CultureInfo.InvariantCulture)},
                                      {tabela.NflDescontoIncondicional.ToString(CultureInfo.InvariantCulture)},
                                      {tabela.NflDesconto.ToString(CultureInfo.InvariantCulture)},
                                      {InsereDecimalSeNulo(tabela.NflImpPis)},
                                      {InsereStringSeNulo(tabela.NflImpPisRet)},
                                      {InsereDecimalSeNulo(tabela.NflImpCofins)},
                                      {InsereStringSeNulo(tabela.NflImpCofinsRet)},
                                      {InsereStringSeNulo(tabela.NflImpCsslRet)},
                                      {InsereDecimalSeNulo(tabela.NflImpCssl)},
                                      {InsereDecimalSeNulo(tabela.NflImpInss)},
                                      {InsereStringSeNulo(tabela.NflImpInssRet)},
                                      {InsereDecimalSeNulo(tabela.NflImpIrrf)},
                                      {InsereStringSeNulo(tabela.NflImpIrrfRet)},
                                      {InsereStringSeNulo(tabela.NflIssRet)},
                                      {InsereDecimalSeNulo(tabela.NflIss)},
                                      {InsereStringSeNulo(tabela.NflCtiItemServ)},
                                      {InsereStringSeNulo(tabela.NflCtiCodTrib)},
                                      {InsereStringSeNulo(tabela.NflAtvCod)},
                                      {InsereStringSeNulo(tabela.NflObs.Replace("'", ""))},
                                      {tabela.NflImpostos.ToString(CultureInfo.InvariantCulture)},
                                      {tabela.NflJurosMulta.ToString(CultureInfo.InvariantCulture)},
                                      '{EscapaAspas(tabela.NflUsrLogin)}',
                                      '{EscapaAspas(Convert.ToString(tabela.NflRpsReaproveitar))}')";
        // Wait blocks the caller until the statement completes, and any failure is rethrown
        // wrapped in an AggregateException.
        ExecuteAsync(sql).Wait();
    }

    /// <summary>
    /// Matches on the composite key NFL_SERIE plus NFL_NUM only; every other property of the entity
    /// is ignored.
    /// </summary>
    public void Delete(Nfl tabela)
    {
        var sql = @$"DELETE FROM NFL
                     WHERE NFL_SERIE = '{EscapaAspas(tabela.NflSerie)}'
                       AND NFL_NUM   = {tabela.NflNum}";
        ExecuteAsync(sql).Wait();
    }

    public async Task<Nfl?> GetById(string id)
    {
        // Filters on NFL_NT_ID rather than on the key, and there is no ORDER BY. If several rows
        // share the same id, which one comes back first is not fixed.
        var sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_NT_ID = '{EscapaAspas(id)}'";

        // Yields null when no row matches the id.
        var retorno = await QueryFirstOrDefaultAsync<Nfl>(sql);

        return retorno;
    }

    /// <summary>
    /// Uses the same serie and number pair that Delete and Update match on, and returns null when
    /// no such nota exists.
    /// </summary>
    public async Task<Nfl?> GetByKey(string serie, int numero)
    {
        var sql = @$"SELECT {GetColunasSelect()}
                    FROM NFL
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";

        var retorno = await QueryFirstOrDefaultAsync<Nfl>(sql);

        return retorno;
    }

    /// <summary>
    /// Every column is qualified with NFL., so it stays unambiguous when spliced into joins. Each
    /// one is aliased to the matching Nfl property name so results map by name. NFL_DTHR_CANC and
    /// NFL_USR_LOGIN_CANC are read here, but neither Add nor Update writes them.
    /// </summary>
    public string GetColunasSelect()
    {
        return @$"NFL.NFL_SERIE AS NflSerie,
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
          NFL.NFL_RPS_PROTOCOLO_DTHR AS NflRpsProtocoloDtHr,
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
          NFL.NFL_NT_DATAHORA_ENVIO AS NflNtDataHoraEnvio,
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
          NFL.NFL_JUROS_MULTA AS NflJurosMulta,
          NFL.NFL_USR_LOGIN AS NflUsrLogin,
          NFL.NFL_RPS_REAPROVEITAR AS NflRpsReaproveitar,
          NFL.NFL_DTHR_CANC AS NflDtHrCanc,
          NFL.NFL_USR_LOGIN_CANC AS NflUsrLoginCanc";
    }

    /// <summary>
    /// Loads a nota together with its emitter, company, EMP_RENRORIO row, city and activity in two
    /// queries. Both queries use the same joins and filter on the same serie and number. The first
    /// query maps NFL, STR, EMP and CDE; the second maps EMP_RENRORIO and ATV.
    /// </summary>
    public async Task<DTONotas> GetForNota(string serie, int numero)
    {
        // All joins here are inner, so a nota lacking a matching STR, EMP, EMP_RENRORIO or CDE row
        // yields no row at all. EMP_RENRORIO is joined without selecting its columns, yet it still
        // filters the result that way.
        var sql = @$"SELECT {GetColunasSelect()},
                            {_strRepository.GetColunasSelect()},
                            {_empRepository.GetColunasSelect()},
                            {_cdeRepository.GetColunasSelect()}
                    FROM NFL
                         JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                         JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                         JOIN EMP_RENRORIO ON EMP.EMP_COD = EMP_RENRORIO.EMP_RENRORIO_EMP_COD
                         JOIN CDE ON EMP.EMP_CDE_COD = CDE.CDE_COD
                    WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                      AND NFL.NFL_NUM = {numero}";
        var tabelaNfl = await QueryFirstOrDefaultAsync<Nfl>(sql);
        // These reads run right after the first query and before the second is issued. They take
        // their types in the order of the column groups in the SELECT above: Str, then Emp, then
        // Cde, after Nfl.
        var tabelaStr = TrataRetorno<Str?>();
        var tabelaEmp = TrataRetorno<Emp?>();
        var tabelaCde = TrataRetorno<Cde?>();

        // The LEFT JOIN keeps the row when NFL_ATV_COD is null or has no ATV match; in that case
        // the ATV columns come back null.
        sql = @$"SELECT {_empRenrorioRepository.GetColunasSelect()},
                        {_atvRepository.GetColunasSelect()}
                FROM NFL
                        JOIN STR ON NFL.NFL_STR_EMISSOR = STR.STR_COD
                        JOIN EMP ON STR.STR_EMP_COD = EMP.EMP_COD
                        JOIN EMP_RENRORIO ON EMP.EMP_COD = EMP_RENRORIO.EMP_RENRORIO_EMP_COD
                        JOIN CDE ON EMP.EMP_CDE_COD = CDE.CDE_COD
                        LEFT JOIN ATV ON NFL.NFL_ATV_COD = ATV.ATV_COD
                WHERE NFL.NFL_SERIE = '{EscapaAspas(serie)}'
                    AND NFL.NFL_NUM = {numero}";
        var tabelaEmpRenrorio = await QueryFirstOrDefaultAsync<EmpRenrorio?>(sql);
        // Atv is read after the EmpRenrorio result, matching the order of the two column groups in
        // the second SELECT.
        var tabelaAtv = TrataRetorno<Atv?>();

        // The ! only silences the compiler; when the first query found no row, Nfl still holds
        // null.
        var dto = new DTONotas
        {
            Nfl = tabelaNfl!,
            Str = tabelaStr,
            Emp = tabelaEmp,
            EmpRenrorio = tabelaEmpRenrorio,
            Cde = tabelaCde,
            Atv = tabelaAtv
        };

        return dto;
    }

    /// <summary>
    /// Looks the nota up through GetById. The result is null both when no nota has that id and when
    /// its NFL_RPS_STATUS column is null, so the two cases look the same to the caller.
    /// </summary>
    public async Task<string?> GetStatusNotaById(string id)
    {
        var retorno = await GetById(id);

        return retorno?.NflRpsStatus;
    }

    /// <summary>
    /// Rewrites every column Add writes, for the row matched by NFL_SERIE and NFL_NUM; those two
    /// columns appear only in WHERE, so the key itself cannot be changed here. Literal forms match
    /// Add, including '' for null hand-quoted fields and quote stripping for NflRpsMensagem and
    /// NflObs.
    /// </summary>
    public void Update(Nfl tabela)
    {
        var sql = @$"UPDATE NFL
                    SET NFL_RPS_SERIE = {InsereStringSeNulo(tabela.NflRpsSerie)},
                        NFL_RPS_NUMERO = {InsereIntegerSeNulo(tabela.NflRpsNumero)},
                        NFL_STR_EMISSOR = {InsereStringSeNulo(tabela.NflStrEmissor)},
                        NFL_DT_EMISSAO = '{tabela.NflDtEmissao:yyyy-MM-dd HH:mm:ss}',
                        NFL_DT_VCTO = '{tabela.NflDtVcto:yyyy-MM-dd HH:mm:ss}',
                        NFL_NT_ID = {InsereStringSeNulo(tabela.NflNtId)},
                        NFL_NT_CANCELAMENTO_PROTOCOLO = {InsereStringSeNulo(tabela.NflNtCancelamentoProtocolo)},
                        NFL_RPS_STATUS = {InsereStringSeNulo(tabela.NflRpsStatus)},
                        NFL_RPS_PROTOCOLO = {InsereStringSeNulo(tabela.NflRpsProtocolo)},
                        NFL_RPS_PROTOCOLO_DTHR = {InsereDateTimeSeNulo(tabela.NflRpsProtocoloDtHr)},
                        NFL_RPS_MENSAGEM = {InsereStringSeNulo(tabela.NflRpsMensagem?.Replace("'", ""))},
                        NFL_EMP_COD = {tabela.NflEmpCod},
                        NFL_STATUS = '{EscapaAspas(Convert.ToString(tabela.NflStatus))}',
                        NFL_TIPO = '{EscapaAspas(Convert.ToString(tabela.NflTipo))}',
                        NFL_TOMADOR_NOME = {InsereStringSeNulo(tabela.NflTomadorNome)},
                        NFL_IND_PAC_RESP = '{EscapaAspas(Convert.ToString(tabela.NflIndPacResp))}',
                        NFL_PAC_REG = {InsereIntegerSeNulo(tabela.NflPacReg)},
                        NFL_TOMADOR_TIPO_DOC = {InsereStringSeNulo(tabela.NflTomadorTipoDoc)},
                        NFL_TOMADOR_DOC = {InsereStringSeNulo(tabela.NflTomadorDoc)},
                        NFL_TOMADOR_INSC_MUNIC = {InsereStringSeNulo(tabela.NflTomadorInscMunic)},
                        NFL_TOMADOR_INSC_EST = {InsereStringSeNulo(tabela.NflTomadorInscEst)},
                        NFL_TOMADOR_TELEFONE = {InsereStringSeNulo(tabela.NflTomadorTelefone)},
                        NFL_TOMADOR_EMAIL = {InsereStringSeNulo(tabela.NflTomadorEmail)},
                        NFL_TOMADOR_END = {InsereStringSeNulo(tabela.NflTomadorEnd)},
                        NFL_TOMADOR_END_NUM = {InsereStringSeNulo(tabela.NflTomadorEndNum)},
                        NFL_TOMADOR_BAIRRO = {InsereStringSeNulo(tabela.NflTomadorBairro)},
                        NFL_TOMADOR_END_COMPL = {InsereStringSeNulo(tabela.NflTomadorEndCompl)},
                        NFL_TOMADOR_CEP = {InsereStringSeNulo(tabela.NflTomadorCep)},
                        NFL_TOMADOR_CIDADE = {InsereStringSeNulo(tabela.NflTomadorCidade)},
                        NFL_TOMADOR_UF = {InsereStringSeNulo(tabela.NflTomadorUf)},
                        NFL_NT_DATAHORA_ENVIO = {InsereDateTimeSeNulo(tabela.NflNtDataHoraEnvio)},
                        NFL_VALOR = {tabela.NflValor.ToString(CultureInfo.InvariantCulture)},
                        NFL_DESCONTO_INCONDICIONAL = {tabela.NflDescontoIncondicional.ToString(CultureInfo.InvariantCulture)},
                        NFL_DESCONTO = {tabela.NflDesconto.ToString(CultureInfo.InvariantCulture)},
                        NFL_IMP_PIS = {InsereDecimalSeNulo(tabela.NflImpPis)},
                        NFL_IMP_PIS_RET = {InsereStringSeNulo(tabela.NflImpPisRet)},
                        NFL_IMP_COFINS = {InsereDecimalSeNulo(tabela.NflImpCofins)},
                        NFL_IMP_COFINS_RET = {InsereStringSeNulo(tabela.NflImpCofinsRet)},
                        NFL_IMP_CSSL_RET = {InsereStringSeNulo(tabela.NflImpCsslRet)},
                        NFL_IMP_CSSL = {InsereDecimalSeNulo(tabela.NflImpCssl)},
                        NFL_IMP_INSS = {InsereDecimalSeNulo(tabela.NflImpInss)},
                        NFL_IMP_INSS_RET = {InsereStringSeNulo(tabela.NflImpInssRet)},
                        NFL_IMP_IRRF = {InsereDecimalSeNulo(tabela.NflImpIrrf)},
                        NFL_IMP_IRRF_RET = {InsereStringSeNulo(tabela.NflImpIrrfRet)},
                        NFL_ISS_RET = {InsereStringSeNulo(tabela.NflIssRet)},
                        NFL_ISS = {InsereDecimalSeNulo(tabela.NflIss)},
                        NFL_CTI_ITEM_SERV = {InsereStringSeNulo(tabela.NflCtiItemServ)},
                        NFL_CTI_COD_TRIB = {InsereStringSeNulo(tabela.NflCtiCodTrib)},
                        NFL_ATV_COD = {InsereStringSeNulo(tabela.NflAtvCod)},
                        NFL_OBS = {InsereStringSeNulo(tabela.NflObs.Replace("'", ""))},
                        NFL_IMPOSTOS = {tabela.NflImpostos.ToString(CultureInfo.InvariantCulture)},
                        NFL_JUROS_MULTA = {tabela.NflJurosMulta.ToString(CultureInfo.InvariantCulture)},
                        NFL_USR_LOGIN = '{EscapaAspas(tabela.NflUsrLogin)}',
                        NFL_RPS_REAPROVEITAR = '{EscapaAspas(Convert.ToString(tabela.NflRpsReaproveitar))}'
                  WHERE NFL_SERIE = '{EscapaAspas(tabela.NflSerie)}'
                    AND NFL_NUM = {tabela.NflNum}";
        // Like Add, this runs synchronously through Wait, so the caller is blocked until the
        // update completes.
        ExecuteAsync(sql).Wait();
    }
}
