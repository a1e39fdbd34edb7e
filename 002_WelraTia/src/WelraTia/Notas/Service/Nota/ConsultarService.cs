using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Rest;
using WelraTia.Common.Messaging.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Nota;

/// <summary>
/// Classe de serviço para consultar notas fiscais
/// </summary>
/// <seealso cref="WelraTia.Common.Service.ServiceBase{WelraTia.Notas.Rest.NotasRestClient}"/>
/// <seealso cref="WelraTia.Notas.Service.Interface.Nota.IConsultarService"/>
public class ConsultarService : ServiceBase<NotasRestClient>, IConsultarService
{
    /// <summary>
    /// Gerencia o acesso ao HttpContext
    /// </summary>
    private IHttpContextAccessor _httpContextAccessor;
    /// <summary>
    /// Repositório da Nfl
    /// </summary>
    /// <seealso cref="WelraTia.Notas.Repository.Interface.INflRepository"/>
    private INflRepository _nflRepository;
    /// <summary>
    /// Repositório da EmpCfg
    /// </summary>
    /// <seealso cref="WelraTia.Notas.Repository.Interface.IEmpCfgRepository"/>
    private IEmpCfgRepository _empCfgRepository;
    /// <summary>
    /// Serviço da Fila do Rabbit
    /// </summary>
    /// <seealso cref="WelraTia.Common.Messaging.Interface.IProducerRabbitMqService"/>
    private IProducerRabbitMqService _producerRabbitMqService;
    /// <summary>
    /// Serviço da Nfx
    /// </summary>
    /// <seealso cref="WelraTia.Notas.Service.Interface.Nota.INfxService"/>
    private INfxService _nfxService;

    /// <summary>
    /// Dicionário contendo os headers recebidos na consulta do background
    /// </summary>
    /// <remarks>
    /// ->Utilizado para passar os headers na consulta e fazer com que situações como o upload sejam possíveis</remarks>
    private Dictionary<string, StringValues>? _headers;

    public ConsultarService(
        IHttpContextAccessor httpContextAccessor,
        INflRepository nflRepository,
        IEmpCfgRepository empCfgRepository,
        IProducerRabbitMqService producerRabbitMqService,
        INfxService nfxService,
        APIUtils.Database.Smart.Repository.Interface.ICntRepository cntRepo,
        WelraTia.Common.DatabaseContext.Repository.Interface.IPrivinexRepository privinexRepo,
        APIUtils.Settings.IIniService iniService
        ) : base("nfse", httpContextAccessor, cntRepo, privinexRepo, iniService)
    {
        _httpContextAccessor = httpContextAccessor;
        _nflRepository = nflRepository;
        _empCfgRepository = empCfgRepository;
        _producerRabbitMqService = producerRabbitMqService;
        _nfxService = nfxService;
    }

    /// <summary>
    /// Consultar as notas em background
    /// </summary>
    /// <param name="headers">Headers da requisição</param>
    /// <param name="ids">Ids</param>
    /// <returns>Resultado das notas que foram consultadas</returns>
    public async Task<List<ResultadoNotasNacionalConsulta>> ConsultarNotasEmBackground(Dictionary<string, StringValues> headers, string[] ids)
    {
        // Headers are kept only once per instance. The first non-null set wins, and later calls
        // reuse it for the REST request and the queue.
        if (_headers == null && headers != null)
        {
            _headers = headers;
        }

        var ConsultarNovamente = Array.Empty<string>();
        var retornos = new List<ResultadoNotasNacionalConsulta>();

        foreach (var id in ids)
        {
            try
            {
                var nota = await _nflRepository.GetById(id);

                // Evitando erros de status na SEFAZ
                if (DateTime.Now >= nota.NflNtDatahoraEnvio?.AddDays(1))
                    continue;

                var retorno = await ConsultarNota(id);

                retornos.Add(retorno);

                // ConsultaNovamente is set only by AtualizarNota for PROCESSANDO. Those ids are
                // collected and requeued together after the loop.
                if (retorno.ConsultaNovamente)
                    ConsultarNovamente = [.. ConsultarNovamente, id];
            }
            catch (Exception e)
            {
                // A failed note gets an entry with empty series and number 0, so the result list
                // still has one entry per id that was not skipped.
                var retorno = new ResultadoNotasNacionalConsulta("", 0)
                {
                    Ok = false,
                    MensagemErro = e.Message,
                    ConsultaNovamente = false,
                    ConsultaRetorno = null,
                    Response = null
                };

                retornos.Add(retorno);
            }
        }

        // Publishing happens only when at least one note is still processing, so an empty batch
        // never reaches the queue.
        if (ConsultarNovamente.Length > 0)
            await PublicarConsulta(ConsultarNovamente);

        return retornos;
    }

    /// <summary>
    /// Buscar a nota fiscal na Galronix
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="atualizar">Atualizar</param>
    /// <returns>Resultado da nota que foi consultada são campos da consulta</returns>
    public async Task<ResultadoNotasNacionalConsulta> ConsultarNota(string id, bool atualizar)
    {
        // Outside a request, HttpContext is null. The headers given to ConsultarNotasEmBackground
        // are then used instead.
        if (_headers == null && _httpContextAccessor.HttpContext != null)
        {
            _headers = _httpContextAccessor.HttpContext.Request.Headers.ToDictionary();
        }

        var nfl = await _nflRepository.GetById(id);

        var retorno = await Consultar(nfl);

        // With atualizar false, the remote status is returned without touching the database or the
        // queue flag.
        if (atualizar)
            await AtualizarNota(nfl, retorno);

        return retorno;
    }

    /// <summary>
    /// Consulta a Nota pelo id, tendo a porppiriedade de atualizar true
    /// </summary>
    /// <returns>Objeto resultado da nota que foi consultada</returns>
    public async Task<ResultadoNotasNacionalConsulta> ConsultarNota(string id) => await ConsultarNota(id, true);

    /// <summary>
    /// executa a publicação da consulta
    /// </summary>
    /// <param name="ids">Array com dados dos ids das notas</param>
    private async Task PublicarConsulta(string[] ids) => await _producerRabbitMqService.Publicar(ids, NotaRabbitMqConfig.RoutingKeyConsultar, _headers!);


    /// <summary>
    /// Consulta a nota
    /// </summary>
    /// <param name="nfl">Entidade de nfl</param>
    /// <returns>Objeto resultado da nota que foi consultada</returns>
    private async Task<ResultadoNotasNacionalConsulta> Consultar(Nfl nfl)
    {
        // The result is built here, so every outcome carries the note's series and number.
        var retorno = new ResultadoNotasNacionalConsulta(nfl.NflSerie, nfl.NflNum);

        try
        {
            var resultadoConsulta = await Consulta(nfl.NflNtId);

            retorno.Ok = true;
            retorno.ConsultaRetorno = TratarRetornoConsulta(resultadoConsulta);
            retorno.Response = null;
            retorno.MensagemErro = null;
        }
        catch (NotaException e)
        {
            retorno.Ok = false;
            retorno.ConsultaRetorno = null;
            retorno.Response = e.Retorno;
            retorno.MensagemErro = null;
        }
        catch (Exception e)
        {
            retorno.Ok = false;
            retorno.ConsultaRetorno = null;
            retorno.Response = null;
            retorno.MensagemErro = e.Message;
        }

        return retorno;
    }

    /// <summary>
    /// Trata o retorno da Galronix para o Objeto de ConsultaRetorno
    /// </summary>
    /// <param name="retorno">Objeto JSON que contém o retorno da Galronix</param>
    /// <returns>Objeto de ConsultaRetorno</returns>
    private static ConsultaRetorno TratarRetornoConsulta(JsonDocument retorno)
    {
        var consultaRetorno = new ConsultaRetorno()
        {
            Status = GetValorJson(retorno.RootElement, "status"),
            Protocolo = GetValorJson(retorno.RootElement, "protocol")
        };

        // Every known status jumps through goto case "CANCELADA", so all of them end by reading
        // the optional resolve block and returning. Any other status throws.
        switch (consultaRetorno.Status)
        {
            case "CONCLUIDO":
                // CONCLUIDO needs both "retorno" and "rps". If either cannot be read, the whole
                // query becomes a failed result.
                var reConcluido = TryGetJsonElementOrThrowException(retorno.RootElement, "retorno");

                consultaRetorno.Situacao = GetValorJson(reConcluido, "situacao");
                consultaRetorno.NumeroNfse = GetValorJson(reConcluido, "numeroNfse");
                consultaRetorno.MensagemRetorno = GetValorJson(reConcluido, "mensagemRetorno");

                if (consultaRetorno.Situacao == "AUTORIZADA")
                {
                    // The verification code is read only for AUTORIZADA, and that is the only case
                    // AtualizaNotaConcluido writes to Nfx.
                    consultaRetorno.CodigoVerificacao = GetValorJson(reConcluido, "codigoVerificacao");
                }

                var reConcluidoRps = TryGetJsonElementOrThrowException(retorno.RootElement, "rps");

                consultaRetorno.RpsSerie = GetValorJson(reConcluidoRps, "serie");
                consultaRetorno.RpsNumero = GetValorJson(reConcluidoRps, "numero");

                goto case "CANCELADA";

            case "REJEITADO":
                // The message is read from "retorno.mensagemRetorno", then from "error.mensagem",
                // then a fixed text. A rejected note never fails on parsing here.
                try
                {
                    var reRejeitado = TryGetJsonElementOrThrowException(retorno.RootElement, "retorno");

                    consultaRetorno.MensagemRetorno = GetValorJson(reRejeitado, "mensagemRetorno");
                }
                catch
                {
                    try
                    {
                        var error = TryGetJsonElementOrThrowException(retorno.RootElement, "error");

                        consultaRetorno.MensagemRetorno = GetValorJson(error, "mensagem");
                    }
                    catch
                    {
                        consultaRetorno.MensagemRetorno = "Retorno não tratado.";
                    }
                }

                goto case "CANCELADA";


            case "CANCELADO":
                var cancelado = TryGetJsonElementOrThrowException(retorno.RootElement, "cancelamento");

                consultaRetorno.StatusCancelamento = GetValorJson(cancelado, "status");
                consultaRetorno.ProtocoloCancelamento = GetValorJson(cancelado, "protocol");

                goto case "CANCELADA";

            case "INTERROMPIDO":
                var interrompido = TryGetJsonElementOrThrowException(retorno.RootElement, "retorno");

                consultaRetorno.MensagemRetorno = GetValorJson(interrompido, "mensagemRetorno");

                goto case "CANCELADA";

            case "CANCELADA":
            case "DENEGADO":
            case "PROCESSANDO":
                TryGetTagResolve(consultaRetorno, retorno);
                return consultaRetorno;


            default:
                // The whole document goes into the exception so the caller can return what the
                // provider sent.
                throw new NotaException(HttpStatusCode.BadRequest, retorno);
        }
    }

    /// <summary>
    /// Tenta adicionar os dados do resolve (da consulta na galronix)
    /// </summary>
    /// <param name="consultaRetorno">ConsultaRetorno a ser alterado</param>
    /// <param name="retorno">Retorno da consulta na galronix (JSON)</param>
    private static void TryGetTagResolve(ConsultaRetorno consultaRetorno, JsonDocument retorno)
    {
        try
        {
            // Resolve is optional. Any failure reading it leaves Resolve unset and keeps the rest
            // of the result.
            var resolve = TryGetJsonElementOrThrowException(retorno.RootElement, "resolve");

            consultaRetorno.Resolve = new Resolve()
            {
                Status = GetValorJson(resolve, "status"),
                Success = GetValorJson(resolve, "success").ToLower() == "true"
            };
        }
        catch (Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Consulta uma nota pelo Id dela como cadastrada na galronix
    /// </summary>
    /// <param name="id">id</param>
    /// <returns>JSON com o retorno da nota na Galronix</returns>
    /// <exception cref="NotaException"></exception>
    private async Task<JsonDocument> Consulta(string id)
    {
        // The stored headers are copied into a new HeaderDictionary before every request, so each
        // call carries the same headers.
        if (_headers != null)
        {
            var headers = new Microsoft.AspNetCore.Http.HeaderDictionary();
            foreach (var header in _headers)
            {
                headers.Add(header);
            }
            AplicaHeaders(headers);
        }

        var retorno = await _restClient.GetWithPathParam<JsonDocument>(_endpointSegment, id);

        // Any status other than 200 is raised with the body, and Consultar turns it into a non-Ok
        // result.
        if (_restClient.StatusCode != HttpStatusCode.OK)
            throw new NotaException(_restClient.StatusCode, retorno);

        return retorno;
    }

    /// <summary>
    /// Atualiza a nota na base de dados
    /// </summary>
    /// <param name="nfl">Entidade da nota a ser atualizada</param>
    /// <param name="retorno">Retorno de consulta da nota na Galronix</param>
    private async Task AtualizarNota(Nfl nfl, ResultadoNotasNacionalConsulta retorno)
    {
        // ConsultaRetorno is set only on the Ok path of Consultar, so the null-forgiving accesses
        // below rely on this return.
        if (!retorno.Ok) return;

        nfl.NflRpsProtocolo = retorno.ConsultaRetorno!.Protocolo;
        // Protocol and timestamp are saved for every Ok status, including CANCELADA, which has no
        // case below.
        nfl.NflRpsProtocoloDthr = DateTime.Now;

        switch (retorno.ConsultaRetorno!.Status)
        {
            case "CONCLUIDO":
                await AtualizaNotaConcluido(retorno.ConsultaRetorno, nfl);
                break;
            case "DENEGADO":
                await AtualizaNotaDenegado(nfl);
                break;
            case "REJEITADO":
                AtualizaNotaRejeitado(retorno.ConsultaRetorno, nfl);
                break;
            case "CANCELADO":
                AtualizaNotaCancelado(retorno.ConsultaRetorno, nfl);
                break;
            case "PROCESSANDO":
                AtualizaNotaProcessando(nfl);
                // Setting this flag is what makes ConsultarNotasEmBackground requeue the id.
                retorno.ConsultaNovamente = true;
                break;
            case "INTERROMPIDO":
                AtualizaNotaInterrompido(retorno.ConsultaRetorno, nfl);
                break;
        }

        // Each note is committed on its own, so notes already updated in a batch stay saved if a
        // later one fails.
        _nflRepository.Update(nfl);
        await _nflRepository.Commit();
    }

    /// <summary>
    /// Atualiza a nota quando ela está PROCESSANDO
    /// </summary>
    /// <param name="nfl">Entidade da nota</param>
    private static void AtualizaNotaProcessando(Nfl nfl) => nfl.NflRpsStatus = EnumNota.StatusRpsEmProcessamento;

    /// <summary>
    /// Atualiza a nota quando ela foi DENEGADA
    /// </summary>
    /// <param name="nfl">Entidade da nota</param>
    private async Task AtualizaNotaDenegado(Nfl nfl)
    {
        nfl.NflRpsStatus = EnumNota.StatusRpsProcessadoComErro;
        // A denied note loses its Nfx record for the same series and number.
        await _nfxService.DeletarNfx(nfl.NflSerie, nfl.NflNum);
    }

    /// <summary>
    /// Atualiza a nota quando ela foi cancelada
    /// </summary>
    /// <param name="retorno">Retorno da Galronix</param>
    /// <param name="nfl">Entidade da nota</param>
    private static void AtualizaNotaCancelado(ConsultaRetorno retorno, Nfl nfl)
    {
        nfl.NflRpsStatus = EnumNota.StatusRpsAguardandoCancelamento;
        nfl.NflNtCancelamentoProtocolo = retorno.ProtocoloCancelamento;
    }

    /// <summary>
    /// Atualiza a nota quando ela foi concluída
    /// </summary>
    /// <param name="retorno">Retorno da Galronix</param>
    /// <param name="nfl">Entidade da nota</param>
    private async Task AtualizaNotaConcluido(ConsultaRetorno retorno, Nfl nfl)
    {
        nfl.NflRpsMensagem = retorno.MensagemRetorno;

        // Both conditions are needed. AUTORIZADA with an empty number is not treated as
        // authorized.
        bool notaAutorizada = retorno.Situacao == "AUTORIZADA" && !string.IsNullOrEmpty(retorno.NumeroNfse);
        bool empresaViaUpload = false;

        // Checagem extra para tratar edge case onde as notas tem situação em branco e está cadastrada como empresa de upload
        if (!notaAutorizada && retorno.Situacao == "")
            empresaViaUpload = await _nflRepository.IsEmpresaEmissoraViaUpload(nfl.NflSerie, nfl.NflNum);

        if (notaAutorizada || empresaViaUpload)
        {
            nfl.NflRpsStatus = EnumNota.StatusRpsProcessadoComSucesso;

            if (notaAutorizada)
            {
                await _nfxService.InserirNfx(nfl.NflSerie, nfl.NflNum, retorno.CodigoVerificacao, retorno.NumeroNfse);
            }

            if (empresaViaUpload)
            {
                // The upload status is set only when empty, so a status already moved on is not
                // reset.
                nfl.NflNtStatusUpload ??= EnumNota.StatusUploadAguardandoDownload;
            }
        }
        else
        {
            nfl.NflRpsStatus = EnumNota.StatusRpsNaoProcessado;
        }

        // "N" is the default when the company has no RPSTS setting, so RPS fields are copied only
        // for an explicit "S".
        var usaRpsTS = await _empCfgRepository.GetValor("RPSTS", nfl.NflEmpCod, "N");

        if (usaRpsTS == "S")
        {
            nfl.NflRpsSerie = retorno.RpsSerie;
            // A non-numeric number makes int.Parse throw. That leaves AtualizarNota before Update
            // and Commit.
            nfl.NflRpsNumero = int.Parse(retorno.RpsNumero);
        }
    }

    /// <summary>
    /// Atualiza a nota quando ela foi rejeitada
    /// </summary>
    /// <param name="retorno">Retorno da Galronix</param>
    /// <param name="nfl">Entidade da nota</param>
    private static void AtualizaNotaRejeitado(ConsultaRetorno retorno, Nfl nfl)
    {
        nfl.NflRpsMensagem = retorno.MensagemRetorno;
        nfl.NflRpsStatus = EnumNota.StatusRpsProcessadoComErro;
    }

    /// <summary>
    /// Atualiza a nota quando ela foi interrompida pela sefaz
    /// </summary>
    /// <param name="retorno">Retorno da Galronix</param>
    /// <param name="nfl">Entidade da nota</param>
    private static void AtualizaNotaInterrompido(ConsultaRetorno retorno, Nfl nfl)
    {
        nfl.NflRpsMensagem = retorno.MensagemRetorno;
        nfl.NflRpsStatus = EnumNota.StatusRpsProcessadoComErro;
    }

}
