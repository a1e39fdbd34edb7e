/*
 * Exposes diagnostic GET endpoints under the Teste route. The bare route always answers 200 with a
 * fixed message, TesteBanco reports whether the database can be reached, and Versao returns a
 * version string. The last two delegate to the injected connection service, which is the
 * controller's only state beyond what BaseController keeps.
 */
using APIUtils.Controllers;
using APIUtils.Rest;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using WelraTia.Common.Service.Interface;

namespace WelraTia.Common.Controllers
{
    [ApiController]
    [Tags("Teste")]
    [Route("Teste")]
    public class TestController : BaseController
    {
        private readonly IVerificaConexaoService _conexaoService;

        public TestController(IHttpContextAccessor httpContextAccessor, IVerificaConexaoService verificaConexaoService) : base(httpContextAccessor)
        {
            _conexaoService = verificaConexaoService;
        }

        /// <summary>
        /// Retorna Teste.
        /// </summary>
        [HttpGet]
        public ApiResponse Teste()
        {
            return new ApiResponse(Response, StatusCodes.Status200OK, "Está funcionando OK!");
        }

        /// <summary>
        /// Testa a conexão com o banco.
        /// </summary>
        [Route("TesteBanco")]
        [HttpGet]
        public async Task<ApiResponse> TesteBanco()
        {
            // A false result gives 400 instead of 200, and an exception thrown by the check is not
            // caught here.
            if (await _conexaoService.TesteConexaoBanco())
            {
                return new ApiResponse(Response, StatusCodes.Status200OK, "Teste conectado");
            }

            return new ApiResponse(Response, StatusCodes.Status400BadRequest, "Sem conexão!");
        }

        /// <summary>
        /// Retorna a versão atual.
        /// </summary>
        [Route("Versao")]
        [HttpGet]
        public string Versao()
        {
            return _conexaoService.GetVersao();
        }
    }
}
