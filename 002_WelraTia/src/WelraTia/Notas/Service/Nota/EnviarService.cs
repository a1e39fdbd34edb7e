/*
 * Emits a batch of service invoices. The requested notes are assembled by the montar service, each
 * one is posted to the REST endpoint, and the results are written back to the note rows through
 * the NFL repository. Notes that were accepted or already existed get their remote id and the
 * in-processing status, and their ids are published to the message broker for a later status
 * query. Rejected notes get the error status with the API message. _models is trimmed as each note
 * is settled, so the final step of EmitirNotas only touches notes left unsettled. _headers and
 * _fazUpdate, once set, carry over to later calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using WelraTia.Common.Messaging.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;


namespace WelraTia.Notas.Service.Nota;


public class EnviarService : ServiceBase<NotasRestClient>, IEnviarService
{
    private readonly IHttpContextAccessor _context;
    private readonly Repository.Interface.INflRepository _nflRepo;
    private readonly IMontarNotaService _montarNotaService;
    private readonly IProducerRabbitMqService _producerRabbitMq;

    /// <summary>
    /// Notes of the current emission; AtualizarNotasEnviadas removes each one it settles, so what
    /// remains at the end are notes with no recorded outcome.
    /// </summary>
    private List<NotaRequestEnvio> _models;
    /// <summary>
    /// Request headers forwarded to the REST call and to the broker message; when null, EmitirNotas
    /// copies them from the current HTTP request, so background callers without an HttpContext can
    /// supply them instead.
    /// </summary>
    private Dictionary<string, Microsoft.Extensions.Primitives.StringValues> _headers = null;
    /// <summary>
    /// When false, neither the result update nor the final status fallback runs; nothing in this
    /// class sets it back to true.
    /// </summary>
    private bool _fazUpdate = true;

    public EnviarService(
        IHttpContextAccessor context,
        Repository.Interface.INflRepository nflRepo,
        IMontarNotaService montarNotaService,
        IProducerRabbitMqService producerRabbitMq,
        APIUtils.Database.Smart.Repository.Interface.ICntRepository cntRepo,
        WelraTia.Common.DatabaseContext.Repository.Interface.IPrivinexRepository privinexRepo,
        APIUtils.Settings.IIniService iniService
        ) : base("nfse", context, cntRepo, privinexRepo, iniService)
    {
        _context = context;
        _nflRepo = nflRepo;
        _montarNotaService = montarNotaService;
        _producerRabbitMq = producerRabbitMq;
    }

    /// <summary>
    /// Headers are stored before EmitirNotas runs, so its null check keeps these instead of reading
    /// HttpContext.
    /// </summary>
    public async Task<List<ResultadoNotasNacionalEnvio>> EmitirNotasEmBackground(Dictionary<string, Microsoft.Extensions.Primitives.StringValues> headers, params NotaRequestEnvio[] models)
    {
        _headers = headers;
        var retornos = await EmitirNotas(models);
        return retornos;
    }

    /// <summary>
    /// Only assembles the notes and returns them, without sending anything or touching the
    /// database.
    /// </summary>
    public async Task<List<EnvioNotaNacional>> TesteJson(params NotaRequestEnvio[] models)
    {
        _models = models.ToList();
        var listNotasPreparadas = await _montarNotaService.MontaTodasNFSe(_models);
        return listNotasPreparadas;

    }



    public async Task<List<ResultadoNotasNacionalEnvio>> EmitirNotasSemUpdate(params NotaRequestEnvio[] models)
    {
        _fazUpdate = false;
        return await EmitirNotas(models);

    }
    public async Task<List<ResultadoNotasNacionalEnvio>> EmitirNotas(params NotaRequestEnvio[] models)
    {
        _models = models.ToList();
        // Only a call that finds _headers null fills it; a later call on the same instance reuses
        // it. Outside a request HttpContext can be null, leaving _headers null, and Enviar then
        // applies no headers.
        if (_headers == null)
            _headers = _context.HttpContext?.Request.Headers.ToDictionary();

        List<ResultadoNotasNacionalEnvio> retornos = new List<ResultadoNotasNacionalEnvio>();
        try
        {
            if (_models.Count == 0)
            {
                // An empty list fails with BadRequest before anything is assembled or sent; the
                // finally block still runs, over an empty list.
                throw new GalronixNotaException(System.Net.HttpStatusCode.BadRequest, null, Resource.InvoiceNaoInformada);
            }
            var listNotasPreparadas = await _montarNotaService.MontaTodasNFSe(_models);
            retornos = await EnviarNotas(listNotasPreparadas);

            if (_fazUpdate)
                await AtualizarNotasEnviadas(retornos);
        }
        catch (Exception e)
        {
            Console.WriteLine("Erro " + e.Message);
            throw;
        }
        finally
        {
            // Runs even after an exception. Every note still in _models is passed with the error
            // status: none settled when the failure came before the update, none at all when every
            // note was settled. AtualizarStatus only changes rows still in queue.
            if (_fazUpdate)
                await AtualizarStatusNotaBackground(_models.ToArray(), EnumNota.StatusRpsProcessadoComErro);
        }

        return retornos;
    }

    /// <summary>
    /// Each status is only staged; the single commit at the end saves them together.
    /// </summary>
    public async Task AtualizarStatusNotaBackground(NotaRequestEnvio[] models, string status)
    {
        foreach (var model in models)
        {
            await AtualizarStatus(model.Serie, model.Numero, status);
        }

        await _nflRepo.Commit();
    }

    private async Task AtualizarStatus(string serie, int numero, string status)
    {
        // A missing row is skipped silently.
        var model = await _nflRepo.GetByKey(serie, numero);
        if (model == null)
            return;

        var fazUpdate = false;
        // The error and not-sent statuses only replace the in-queue status, so a note already
        // moved to in-processing by the send is not overwritten. The in-queue status is set
        // unconditionally, and any other status changes nothing.
        switch (status)
        {
            case EnumNota.StatusRpsNaoEnviado:
            case EnumNota.StatusRpsProcessadoComErro:
                fazUpdate = model.NflRpsStatus == EnumNota.StatusRpsEmFila;
                break;
            case EnumNota.StatusRpsEmFila:
                fazUpdate = true;
                break;
        }

        if (fazUpdate)
        {
            model.NflRpsStatus = status;
            _nflRepo.Update(model);
        }
    }

    /// <summary>
    /// For a conflict the id is read from error.data.current of the API reply, the note already
    /// registered. Otherwise it comes from the documents array, but only when the array holds
    /// exactly one entry; for example, documents with two entries gives an empty string.
    /// </summary>
    private static string GetIdDoRetorno(ResultadoNotasNacionalEnvio retorno, string campoId)
    {
        if (retorno.JaExiste)
        {
            //Pega do erro de conflito da API, o ndoc já enviado anteriormente
            var errorElement = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "error");
            var dataElement = TryGetJsonElementOrThrowException(errorElement, "data");
            var currentElement = TryGetJsonElementOrThrowException(dataElement, "current");
            var id = GetValorJson(currentElement, campoId);
            return id;
        }

        var documentos = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "documents");
        //Retorna o id da nota
        if (documentos.GetArrayLength() == 1)
        {
            var id = GetValorJson(documentos[0], campoId);
            return id;
        }

        return "";

    }

    /// <summary>
    /// Returns the error object of the API reply as raw JSON text, or the local exception message
    /// when there was no reply; if reading the error element throws, that exception's message is
    /// returned instead.
    /// </summary>
    private static string GetMensagemRetorno(ResultadoNotasNacionalEnvio retorno)
    {
        try
        {
            if (retorno.Response != null)
            {
                var errorElement = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "error");
                return errorElement.ToString();
            }

            return retorno.MensagemErro;

        }
        catch (Exception e)
        {
            return "Erro durante tratamento na API " + e.Message;
        }
    }

    private async Task AtualizarNotasEnviadas(List<ResultadoNotasNacionalEnvio> retornos)
    {

        // Remote ids of the notes accepted or already existing, published together in one message
        // after the commit.
        List<string> idsConsulta = new List<string>();
        //Faz o update das notas enviadas
        foreach (var retorno in retornos)
        {
            try
            {
                if (retorno.Ok)
                {
                    // A conflict carries one existing document, so its id and integration id are
                    // read from the error data, and the row is found by integration id rather than
                    // by serie and number.
                    if (retorno.JaExiste)
                    {
                        var idPlugNotas = GetIdDoRetorno(retorno, "id");
                        var idIntegracao = GetIdDoRetorno(retorno, "idIntegracao");
                        var model = await _nflRepo.GetByIdIntegracao(idIntegracao);
                        model.NflNtId = idPlugNotas;
                        model.NflNtDatahoraEnvio = DateTime.Now;
                        model.NflRpsMensagem = "";
                        model.NflRpsStatus = EnumNota.StatusRpsEmProcessamento;
                        _nflRepo.Update(model);
                        // Removing the note marks it as settled, which keeps it out of the catch
                        // handler below and out of the final error fallback.
                        _models.RemoveAll(n => n.Serie == model.NflSerie && n.Numero == model.NflNum);

                        idsConsulta.Add(idPlugNotas);
                    }
                    else
                    {
                        // A success can list several documents; each is matched back to its row by
                        // its integration id.
                        var documentos = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "documents");
                        foreach (var docElement in documentos.EnumerateArray())
                        {
                            var idPlugNotas = GetValorJson(docElement, "id");
                            var idIntegracao = GetValorJson(docElement, "idIntegracao");

                            var model = await _nflRepo.GetByIdIntegracao(idIntegracao);
                            model.NflNtId = idPlugNotas;
                            model.NflNtDatahoraEnvio = DateTime.Now;
                            model.NflRpsMensagem = "";
                            model.NflRpsStatus = EnumNota.StatusRpsEmProcessamento;
                            _nflRepo.Update(model);
                            _models.RemoveAll(n => n.Serie == model.NflSerie && n.Numero == model.NflNum);

                            idsConsulta.Add(idPlugNotas);
                        }

                    }
                }
                else
                {
                    // Every note of a failed result gets the same message, read once for the whole
                    // result.
                    var erro = GetMensagemRetorno(retorno);

                    foreach (var nota in retorno.Notas)
                    {
                        var model = await _nflRepo.GetByKey(nota.Serie, nota.Numero);
                        model.NflRpsStatus = EnumNota.StatusRpsProcessadoComErro;
                        model.NflRpsMensagem = erro;
                        _nflRepo.Update(model);
                        _models.RemoveAll(n => n.Serie == model.NflSerie && n.Numero == model.NflNum);
                    }

                }
            }
            catch (Exception e)
            {
                // Only notes not yet settled in this result get the error, so documents updated
                // before the failure keep their in-processing status.
                foreach (var nota in retorno.Notas.Where(n => _models.Any(m => m.Serie == n.Serie && m.Numero == n.Numero)))
                {
                    var model = await _nflRepo.GetByKey(nota.Serie, nota.Numero);
                    model.NflRpsStatus = EnumNota.StatusRpsProcessadoComErro;
                    model.NflRpsMensagem = "Erro durante tratamento na API " + e.Message;
                    _nflRepo.Update(model);
                    _models.RemoveAll(n => n.Serie == model.NflSerie && n.Numero == model.NflNum);
                }
            }
        }


        // One commit covers every result; publishing comes after it and is skipped when no note
        // was accepted.
        await _nflRepo.Commit();

        if (idsConsulta.Count > 0)
            await _producerRabbitMq.Publicar(idsConsulta, NotaRabbitMqConfig.RoutingKeyConsultar, _headers);
    }
    private async Task<List<ResultadoNotasNacionalEnvio>> EnviarNotas(List<EnvioNotaNacional> notasPreparadas)
    {
        List<ResultadoNotasNacionalEnvio> retornos = new List<ResultadoNotasNacionalEnvio>();
        List<NFSe> listNfseEnviadas = new List<NFSe>();
        List<Model.Nota> listNotasEnviadas = new List<Model.Nota>();

        List<Model.Nota> notasParaEnviar = new();
        foreach (var notaPreparada in notasPreparadas)
        {
            // Notes the assembly marked as not to be emitted get a failed result with its error
            // message and are never posted.
            if (!notaPreparada.EmiteNota)
            {
                var retorno = new ResultadoNotasNacionalEnvio
                {
                    Ok = false,
                    JaExiste = false,
                    Notas = new() { new Model.Nota { Serie = notaPreparada.Serie, Numero = notaPreparada.Numero } },
                    MensagemErro = notaPreparada.ErrorMessage,
                    Response = null
                };

                retornos.Add(retorno);
            }
            else
            {
                notasParaEnviar.Add(new Model.Nota { Serie = notaPreparada.Serie, Numero = notaPreparada.Numero, NFSe = notaPreparada.Nfses });

            }

        }

        // i counts notes in the pending batch; because the flush runs when i reaches 1, every note
        // is posted alone. With three notes to send there are three POSTs and three results, each
        // listing one note.
        int i = 0;
        for (int index = 0; index < notasParaEnviar.Count; index++)
        {
            i++;
            listNfseEnviadas.Add(notasParaEnviar[index].NFSe);
            listNotasEnviadas.Add(new Model.Nota { Serie = notasParaEnviar[index].Serie, Numero = notasParaEnviar[index].Numero, });

            if (i == 1 || index == notasParaEnviar.Count - 1)//Vai a cada 1 notas enviadas ou quando for a última nota da lista
            {
                // The note list is copied here because the shared lists are cleared after each
                // flush.
                var retorno = new ResultadoNotasNacionalEnvio { Notas = listNotasEnviadas.ToList() };
                try
                {
                    var responseConteudoAPI = await Enviar(listNfseEnviadas);
                    retorno.Ok = true;
                    retorno.Response = responseConteudoAPI;
                    retorno.MensagemErro = null;
                }
                catch (NotaConflictException ex)
                {
                    // A 409 counts as success flagged as already existing, and the conflict body
                    // is kept so the existing ids can be read later.
                    retorno.Ok = true;
                    retorno.JaExiste = true;
                    retorno.Response = ex.Retorno;
                    retorno.MensagemErro = null;
                }
                catch (NotaException ex)
                {
                    // Other API errors keep the response body; any other exception keeps only its
                    // message and no response.
                    retorno.Ok = false;
                    retorno.JaExiste = false;
                    retorno.Response = ex.Retorno;
                    retorno.MensagemErro = null;
                }
                catch (Exception ex)
                {
                    retorno.Ok = false;
                    retorno.JaExiste = false;
                    retorno.Response = null;
                    retorno.MensagemErro = ex.Message;
                }


                retornos.Add(retorno);
                i = 0;
                listNfseEnviadas.Clear();
                listNotasEnviadas.Clear();
            }
        }
        return retornos;

    }

    private async Task<JsonDocument> Enviar(List<NFSe> notas)
    {
        // Headers are applied before every post; with no headers the client is used as it stands.
        if (_headers != null)
        {
            //USa os headers dos parametros do método
            var notaHeaders = new Microsoft.AspNetCore.Http.HeaderDictionary();
            foreach (var h in _headers)
                notaHeaders.Add(h);

            AplicaHeaders(notaHeaders);
        }

        // The status is read from the client after the call, not from the response. A 409 or
        // anything but 200 raises an exception, which EnviarNotas turns into a result.
        var response = await _restClient.Post<JsonDocument>(_endpointSegment, notas);
        if (_restClient.StatusCode == System.Net.HttpStatusCode.Conflict)
        {
            throw new NotaConflictException(_restClient.StatusCode, response);
        }

        if (_restClient.StatusCode != System.Net.HttpStatusCode.OK)
        {
            throw new NotaException(_restClient.StatusCode, response);
        }

        return response;
    }
}
