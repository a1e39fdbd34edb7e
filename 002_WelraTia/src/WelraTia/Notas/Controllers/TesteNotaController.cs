/*
 * Offers two POST endpoints under api/v1/NotaTeste that pass an array of NotaRequestEnvio straight
 * to IEnviarService, one to EmitirNotasSemUpdate and one to TesteJson. Neither action calls
 * AtualizarStatusNotaBackground before the service, unlike the sending actions in NotaController.
 * Errors map as in the other controllers: NotaException and RestClientException keep their status
 * codes, and everything else becomes UnexpectedError.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using APIUtils.Controllers;
using APIUtils.Rest;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Service.Interface.Nota;

namespace WelraTia.Notas.Controllers
{
    [ApiController]
    [Tags("TesteNota")]
    [Route("api/v1/NotaTeste")]
    public class TesteNotaController : BaseController
    {
        private readonly IEnviarService _enviarService;
        public TesteNotaController(IEnviarService enviarService, IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor)
        {
            _enviarService = enviarService;
        }

        /// <summary>
        /// With the class route, [Route] and [HttpPost] give POST
        /// api/v1/NotaTeste/EnvioTesteSemUpdate.
        /// </summary>
        [Route("EnvioTesteSemUpdate")]
        [HttpPost]
        [EndpointSummary("Emitir nota Sem fila e sem Update na base")]
        [EndpointDescription("Emitir nota de serviço Sem fila e sem Update na base. Feito para fazer testes de envio sem a necessidade de atualizar o status da nota na base")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> EnvioTesteSemUpdate(NotaRequestEnvio[] models)
        {
            try
            {
                var result = await _enviarService.EmitirNotasSemUpdate(models);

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

        [Route("TesteJson")]
        [HttpPost]
        [EndpointSummary("Teste json")]
        [EndpointDescription("Teste json")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> TesteJson(NotaRequestEnvio[] models)
        {
            try
            {
                var result = await _enviarService.TesteJson(models);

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
