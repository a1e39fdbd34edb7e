/*
 * Exposes one POST endpoint at api/v1/Nota/Empresa that takes an integer id from the query string
 * and hands it to IEmpresaService.EnviarEmpresa, wrapping the result with the inherited Success
 * helper. Failures are sorted by catch order: NotaException passes its StatusCode and Retorno to
 * Error, RestClientException passes its StatusCode, and anything else goes to UnexpectedError.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using WelraTia.Notas.Exceptions;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.Service.Interface.Empresa;
using APIUtils.Controllers;
using APIUtils.Rest;
using System;
using System.Threading.Tasks;

namespace WelraTia.Notas.Controllers
{
    [ApiController]
    [Tags("Nota/Empresa")]
    [Route("api/v1/Nota/Empresa")]
    public class EmpresaController : BaseController
    {
        private readonly IEmpresaService _empresaService;

        public EmpresaController(IEmpresaService empresaService, IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor)
        {
            _empresaService = empresaService;
        }

        [HttpPost]
        [EndpointSummary("Cadastrar/Atualizar a empresa")]
        [EndpointDescription("Cadastrar ou Atualizar a empresa. Se a empresa não existe no plugnotas, será feito um POST." +
                             "Se a empresa já existe, será feito um PATCH.")]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status200OK)]
        [ProducesResponseType<ApiResponse>(statusCode: StatusCodes.Status500InternalServerError)]
        public async Task<ApiResponse> EnviarEmpresa([FromQuery, BindRequired] int id)
        {
            try
            {
                var result = await _empresaService.EnviarEmpresa(id);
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
