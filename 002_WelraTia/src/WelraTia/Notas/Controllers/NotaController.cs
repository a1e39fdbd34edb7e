/*
 * Routes note operations under api/v1/Nota to five injected services covering sending, querying,
 * cancelling, NFX issuance and PDF/XML retrieval. Most actions await a single service call and
 * wrap its result with the inherited Success helper, but EmitirNota only marks the notes as queued
 * and publishes them to a message broker, so its success means queued, not issued. Every action
 * except EmitirNota uses the same error ladder: NotaException keeps its StatusCode and Retorno,
 * RestClientException keeps its StatusCode, and any other exception becomes UnexpectedError.
 * Beyond the service references set in the constructor, the controller holds no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using APIUtils.Controllers;
using WelraTia.Notas.Model;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Exceptions;
using APIUtils.Rest;
using WelraTia.Common.Exceptions;
using WelraTia.Common.Messaging.Interface;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Controllers
{
    [ApiController]
    [Tags("Nota")]
    [Route("api/v1/Nota")]
    public class NotaController : BaseController
    {
        /// <summary>
        /// _enviarService backs both EmitirNota and EmitirNotaSemFila, including the status updates
        /// made before and after queuing.
        /// </summary>
        private readonly IEnviarService _enviarService;
        private readonly IConsultarService _consultarService;
        private readonly ICancelarService _cancelarService;
        private readonly INfxService _nfxService;
        /// <summary>
        /// _impressaoService backs four actions: DownloadPdf, RegerarPdf, DownloadXml and
        /// UploadNotas.
        /// </summary>
        private readonly IImpressaoService _impressaoService;

        /// <summary>
        /// All services come from dependency injection; the accessor goes to BaseController, the
        /// source of the Success, Error and UnexpectedError helpers used below.
        /// </summary>
        public NotaController(IEnviarService enviarService, IConsultarService consultarService, ICancelarService cancelarService, 
            INfxService nfxService, IImpressaoService impressaoService, IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor)
        {
            _enviarService = enviarService;
            _consultarService = consultarService;
            _cancelarService = cancelarService;
            _nfxService = nfxService;
            _impressaoService = impressaoService;
        }


        [HttpPost]
        [EndpointSummary("Emitir nota")]
        [EndpointDescription("Emitir nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> EmitirNota([FromServices] IProducerRabbitMqService producerRabbitMqService, NotaRequestEnvio[] models)
        {
            try
            {
                // The notes are set to StatusRpsEmFila before publishing, so if publishing fails
                // the inner catch can move them to StatusRpsNaoEnviado instead of leaving them
                // marked as queued.
                await _enviarService.AtualizarStatusNotaBackground(models, EnumNota.StatusRpsEmFila);
                // Request headers are turned into a new dictionary of header name to values and
                // handed to Publicar alongside the models.
                var headersDict = Request.Headers
                .ToDictionary(h => h.Key, h => h.Value);

                try
                {
                    await producerRabbitMqService.Publicar(models, NotaRabbitMqConfig.RoutingKeyEnviar, headersDict); 
                }
                catch
                {
                    await _enviarService.AtualizarStatusNotaBackground(models, EnumNota.StatusRpsNaoEnviado);
                    throw;
                }

                // At this point the notes have only been queued; the outcome of issuing them is
                // not known yet.
                return Success("Notas em fila de processamento.");
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }


        [HttpGet]
        [EndpointSummary("Consultar nota")]
        [EndpointDescription("Consultar nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> ConsultarNota([FromQuery, BindRequired] string id)
        {
            try
            {
                var result = await _consultarService.ConsultarNota(id);
                return Success(result);
            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpPost]
        [Route("cancelar")]
        [EndpointSummary("Solicitar cancelamento da nota")]
        [EndpointDescription("Solicitar o cancelamento da nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> SolicitarCancelamentoNota(NotaRequestConsulta model)
        {
            try
            {
                var result = await _cancelarService.SolicitacaoCancelamentoNotas(model);
                return Success(result);
            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpGet]
        [Route("cancelar")]
        [EndpointSummary("Consultar o cancelamento da nota")]
        [EndpointDescription("Consultar o cancelamento da nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> ConsultarCancelamentoNota([FromQuery, BindRequired] string id)
        {
            try
            {
                var result = await _cancelarService.ConsultarCancelamentoNota(id);

                return Success(result);

            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpGet]
        [Route("pdf")]
        [EndpointSummary("Download do PDF da nota")]
        [EndpointDescription("Realizar o download do PDF da nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> DownloadPdf([FromQuery] string id)
        {
            try
            {
                var result = await _impressaoService.DownloadPdf(id);

                return Success(result);

            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpGet]
        [Route("PdfRegerar")]
        [EndpointSummary("Regera o PDF da nota")]
        [EndpointDescription("Rota utilizada para regerar PDFs com problema.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> RegerarPdf([FromQuery] string id)
        {
            try
            {
                // RegerarPdf is a separate service call from DownloadPdf, reached through GET
                // api/v1/Nota/PdfRegerar?id=....
                var result = await _impressaoService.RegerarPdf(id);

                return Success(result);

            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpGet]
        [Route("xml")]
        [EndpointSummary("Download do XML da nota")]
        [EndpointDescription("Realizar o download do XML da nota de serviço.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> DownloadXml([FromQuery] string id)
        {
            try
            {
                var result = await _impressaoService.DownloadXml(id);

                return Success(result);

            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpPost]
        [Route("SemFila")]
        [EndpointSummary("Emitir nota Sem fila")]
        [EndpointDescription("Emitir nota de serviço Sem fila")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> EmitirNotaSemFila(NotaRequestEnvio[] models)
        {
            try
            {
                await _enviarService.AtualizarStatusNotaBackground(models, EnumNota.StatusRpsEmFila);
                var result = await _enviarService.EmitirNotas(models);
                return Success(result);

            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }

        [HttpGet]
        [Route("Upload")]
        [EndpointSummary("Upload de notas")]
        [EndpointDescription("Rota para upload de notas")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> UploadNotas([FromQuery] string protocolo)
        {
            try
            {
                var result = await _impressaoService.DownloadUpload(protocolo);
                return Success(result);
            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }

        }

        [HttpPost]
        [Route("EmitirNfx")]
        [EndpointSummary("Emissão de NFX")]
        [EndpointDescription("Rota para Emissão de NFX")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> EmitirNfxs([FromBody] List<EmissaoNfx> emissaoNfxs)
        {
            try
            {
                var result = await _nfxService.EmitirNfxs(emissaoNfxs);
                return Success(result);
            }
            catch (NotaException ex)
            {
                return Error(ex, ex.StatusCode, ex.Retorno);
            }
            catch (RestClientException ex)
            {
                return Error(ex, ex.StatusCode);
            }
            catch (Exception ex)
            {
                return UnexpectedError(ex);
            }
        }
    }
}
