/*
 * Downloads a sent invoice's PDF or XML, asks for the PDF to be regenerated, or fetches the
 * outcome of an upload by protocol, all from the same REST endpoint. Before any call, each request
 * checks in the NFL repository that the note, or every note of the protocol, has status 4 or 5.
 * Those checks throw, while failures of the remote call are wrapped in a ResultadoNotasNacional.
 * File bodies become a JSON object holding the file in base64. Successful PDF and XML downloads
 * are handed to the nfx service for saving, and a successful upload download marks the protocol's
 * waiting notes as downloaded.
 */
using APIUtils;
using APIUtils.ExtensionMethods.HttpContentExtensions;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Nota
{
    public class ImpressaoService : ServiceBase<NotasRestClient>, IImpressaoService
    {
        private readonly Repository.Interface.INflRepository _nflRepo;
        private readonly INfxService _nfxService;

        /// <summary>
        /// Selectors for EfetuarRequisicao; any other value reaches the default branch and ends in
        /// a failed result.
        /// </summary>
        private const int TipoPdf = 1;
        private const int TipoXml = 2;
        private const int TipoRegerarPdf = 3;

        public ImpressaoService(
            IHttpContextAccessor context,
            Repository.Interface.INflRepository nflRepo,
            APIUtils.Database.Smart.Repository.Interface.ICntRepository cntRepo,
            IPrivinexRepository privinexRepo,
            INfxService nfxService,
            APIUtils.Settings.IIniService iniService
            ) : base("nfse", context, cntRepo, privinexRepo, iniService)
        {
            _nflRepo = nflRepo;
            _nfxService = nfxService;
        }

        public async Task<ResultadoNotasNacional> DownloadPdf(string id)
        {
            var retorno = await EfetuarRequisicao(id, TipoPdf);
            if (retorno.Ok)
            {
             await _nfxService.SalvarPdf(retorno);
            }

            return retorno;
        }

        /// <summary>
        /// The result is returned without saving, since the regenerate call only gets an acceptance
        /// and not the file.
        /// </summary>
        public async Task<ResultadoNotasNacional> RegerarPdf(string id)
        {
            var retorno = await EfetuarRequisicao(id, TipoRegerarPdf);
            return retorno;
        }

        public async Task<ResultadoNotasNacional> DownloadXml(string id)
        {
            var retorno = await EfetuarRequisicao(id, TipoXml);
            if (retorno.Ok)
            {
             await _nfxService.SalvarXml(retorno);
            }
            return retorno;
        }

        public async Task<ResultadoNotasNacional> DownloadUpload(string protocolo)
        {
            var retorno = await EfetuarRequisicaoUpload(protocolo);
            // Notes are changed only when the fetch succeeded, because AtualizarNotasUpload
            // returns early otherwise.
            await AtualizarNotasUpload(retorno,protocolo);
            return retorno;
        }

        private async Task AtualizarNotasUpload(ResultadoNotasNacional retorno, string protocolo)
        {
            if (!retorno.Ok)
                return;

            var notas = await _nflRepo.GetByProtocolo(protocolo);
            foreach (var nota in notas)
            {
                // Only notes waiting for download move to downloaded, others are left as they are,
                // and all changes go into one commit.
                if (nota.NflNtStatusUpload == EnumNota.StatusUploadAguardandoDownload)
                {
                    nota.NflNtStatusUpload = EnumNota.StatusUploadNotaBaixada;
                    _nflRepo.Update(nota);
                }
            }

            await _nflRepo.Commit();
        }

        private async Task<ResultadoNotasNacional> EfetuarRequisicaoUpload(string protocolo)
        {


            // Runs outside the try, so an unknown protocol or a note with another status reaches
            // the caller as GalronixNotaException instead of a failed result.
            await VerificaNotaDisponivelDownloadPorProtocolo(protocolo);
            // No single serie or number applies to a protocol, so the result is built with an
            // empty serie and zero.
            ResultadoNotasNacional retorno = new ResultadoNotasNacional("", 0);
            try
            {

                retorno.Response = await GetUpload(protocolo);
                retorno.Ok = true;
                retorno.MensagemErro = null;
            }
            catch (NotaException ex)
            {
                retorno.Ok = false;
                retorno.Response = ex.Retorno;
                retorno.MensagemErro = null;
            }
            catch (Exception ex)
            {
                retorno.Ok = false;
                retorno.Response = null;
                retorno.MensagemErro = ex.Message;
            }

            return retorno;




        }

        private async Task<ResultadoNotasNacional> EfetuarRequisicao(string id, int tipo)
        {

            // The status check throws outside the try; only a missing row found after it yields a
            // failed result with a message.
            await VerificaNotaDisponivelDownload(id);

            var nfl = await _nflRepo.GetById(id);
            if (nfl == null)
            {
                ResultadoNotasNacional retorno = new ResultadoNotasNacional("", 0);
                retorno.Ok = false;
                retorno.MensagemErro = "Nota não encontrada";
                return retorno;
            }

            ResultadoNotasNacional result = new ResultadoNotasNacional(nfl.NflSerie, nfl.NflNum);
            try
            {
                // The remote call uses the row's stored remote id, not the id passed in.
                switch (tipo)
                {
                    case TipoPdf:
                        result.Response = await GetPdf(nfl.NflNtId);
                        break;
                    case TipoRegerarPdf:
                        result.Response = await GetRegerarPdf(nfl.NflNtId);
                        break;
                    case TipoXml:
                        result.Response = await GetXml(nfl.NflNtId);
                        break;
                    default:
                        throw new ArgumentException("Tipo de download inválido.");
                }

                result.Ok = true;
                result.MensagemErro = null;
            }
            catch (NotaException ex)
            {
                // API errors keep their JSON body; other exceptions leave no body and keep only
                // the message.
                result.Ok = false;
                result.Response = ex.Retorno;
                result.MensagemErro = null;
            }
            catch (Exception ex)
            {
                result.Ok = false;
                result.Response = null;
                result.MensagemErro = ex.Message;
            }

            return result;
        }


        private async Task<JsonDocument> GetPdf(string id)
        {
            var content = await _restClient.GetHttpContent(_endpointSegment + "/pdf", id);

            // 202 means the PDF is not ready yet, reported with its own message rather than as an
            // API error body.
            if (_restClient.StatusCode == HttpStatusCode.Accepted)
            {
                throw new GalronixNotaException(_restClient.StatusCode, null, Resource.PdfNaoDisponivel);
            }

            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                // The error text is serialized as a JSON string value, so it parses even when the
                // body is not JSON; a body of abc becomes the JSON string "abc".
                var errorContentStr = JsonSerializer.Serialize(await content.ReadAsStringAsync());
                var errorContentJson = JsonDocument.Parse(errorContentStr);
                throw new NotaException(_restClient.StatusCode, errorContentJson);
            }

            if (!content.IsPdf())
            {
                // Se não for um PDF, significa que o retorno veio nulo
                throw new NotaException(System.Net.HttpStatusCode.InternalServerError, null);
            }
            var doc = await ConverteRetornoEmJson(content);
            return doc;

        }

        private async Task<JsonDocument> GetRegerarPdf(string id)
        {
            // Posts with no body to /pdf/{id}; 202 is the only status treated as success, and its
            // JSON reply is returned unchanged.
            var response = await _restClient.Post<JsonDocument>(_endpointSegment + "/pdf/" + id, null);
            //Ele aceita a requisiçao porem ainda nao envia o PDF
            if (_restClient.StatusCode != HttpStatusCode.Accepted)
            {
                throw new NotaException(_restClient.StatusCode, response);
            }

            return response;

        }

        private async Task<JsonDocument> GetXml(string id)
        {
            var content = await _restClient.GetHttpContent(_endpointSegment + "/xml", id);

            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                var errorContentStr = JsonSerializer.Serialize(await content.ReadAsStringAsync());
                var errorContentJson = JsonDocument.Parse(errorContentStr);
                throw new NotaException(_restClient.StatusCode, errorContentJson);
            }

            var doc = await ConverteRetornoEmJson(content);
            return doc;

        }

        private async Task<JsonDocument> GetUpload(string upload)
        {
            var content = await _restClient.GetHttpContent(_endpointSegment + "/upload", upload);
            //UPLOAD ELE NÃO RETORNA UM ARQUIVO, APENAS RETORNA OS STATUS DOS DOWNLOADS
            if (_restClient.StatusCode == HttpStatusCode.Accepted)
            {
                throw new GalronixNotaException(_restClient.StatusCode, null, Resource.UploadNaoDisponivel);

            }

            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                var errorContentStr = JsonSerializer.Serialize(await content.ReadAsStringAsync());
                var errorContentJson = JsonDocument.Parse(errorContentStr);
                throw new NotaException(_restClient.StatusCode, errorContentJson);
            }
            var doc = await ConverteRetornoEmJson(content);
            return doc;

        }

        private static async Task<JsonDocument> ConverteRetornoEmJson(HttpContent content)
        {
            // Any body becomes an object with one Arquivo property holding base64; the bytes 0x41
            // 0x42 0x43 become {"Arquivo":"QUJD"}.
            var arquivoBytes = await content.ReadAsByteArrayAsync();
            var arquivoBase64 = Convert.ToBase64String(arquivoBytes);
            var arquivoBase64Str = new { Arquivo = arquivoBase64 };
            var arquivoBase64serializado = JsonSerializer.Serialize(arquivoBase64Str);
            var doc = JsonDocument.Parse(arquivoBase64serializado);
            return doc;

        }

        private async Task VerificaNotaDisponivelDownload(string id)
        {
            var statusNota = await _nflRepo.GetStatusNotaById(id);
            var notasPossiveisDownload = new List<string> { "4", "5" }; //4 = Enviado, 5 = Enviado com sucesso

            // Any other value, including null, fails with BadRequest before any remote call.
            if (!notasPossiveisDownload.Contains(statusNota))
            {
                throw new GalronixNotaException(HttpStatusCode.BadRequest, null, Resource.InvoiceNaoDisponivelParaDownload);
            }
        }

        /// <summary>
        /// Valida se as notas de um protocolo podem ser baixadas(download)
        /// </summary>
        /// <param name="protocolo"></param>
        /// <returns></returns>
        /// <exception cref="GalronixNotaException"></exception>
        private async Task VerificaNotaDisponivelDownloadPorProtocolo(string protocolo)
        {
            //4 = Enviado, 5 = Enviado com sucesso
            /*
             * Vamos buscar todas as notas pelo Protocolo utilizado em seu envio
             * */

            var notas = await _nflRepo.GetByProtocolo(protocolo); //Vamos filtrar pelo Protocolo

            // A null list fails with the protocol in the message; an empty list passes the loop
            // and allows the download.
            if (notas == null)
            {
                throw new GalronixNotaException(HttpStatusCode.BadRequest, null, string.Format(Resource.InvoiceNotFoundByProtocol,protocolo));
            }
            
            //Vamos percorrer, caso alguma nota não esteja com o Status disponível para download, bloqueamos o download
            foreach (var nota in notas)
            {
                // A single note with another status blocks the whole protocol.
                var notasPossiveisDownload = new List<string> { "4", "5" };
                if (!notasPossiveisDownload.Contains(nota.NflRpsStatus))
                {
                    // se não, enviamos uma mensagem dizendo que nenhuma nota poderá ser baixada
                    throw new GalronixNotaException(HttpStatusCode.BadRequest, null, Resource.InvoiceNaoDisponivelParaDownloadByProtocolo);
                }
            }
        }






    }
}
