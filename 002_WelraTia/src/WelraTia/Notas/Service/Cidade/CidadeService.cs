/*
 * Asks the remote API, under the "nfse/cidades" segment, about a city by IBGE code. It turns the
 * JSON reply into a ResultadoCidade holding the name, the UF and the two padraoNacional flags. Get
 * fetches the reply and checks the HTTP status, then VerificaCidade reads the fields, so a non-OK
 * status raises NotaException before any parsing happens.
 */
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using Microsoft.AspNetCore.Http;
using System;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Cidade;

namespace WelraTia.Notas.Service.Cidade
{
    public class CidadeService : ServiceBase<NotasRestClient>, ICidadeService
    {
        public CidadeService(
            IHttpContextAccessor context,
            ICntRepository cntRepo,
            IPrivinexRepository privinexRepo,
            IIniService iniService) : base("nfse/cidades", context, cntRepo, privinexRepo, iniService)
        {
        }

        public async Task<ResultadoCidade> GetPadraoNacionalCidade(string codigoIbge)
        {
            // The using var disposes the JsonDocument when this method returns, so VerificaCidade
            // must read everything it needs first, which it does synchronously.
            using var jsonResult = await Get(codigoIbge);
            
            return VerificaCidade(jsonResult);
        }

        #region Private Methods

        private static ResultadoCidade VerificaCidade(JsonDocument content)
        {
            var resultado = new ResultadoCidade
            {
                NomeCidade = GetValorJson(content.RootElement, "nome"),
                Uf = GetValorJson(content.RootElement, "uf"),
            };

            // nome and uf are read with GetValorJson, while padraoNacional goes through
            // TryGetJsonElementOrThrowException, and both flags are then read from the element
            // that call returns.
            var padraoNacional = TryGetJsonElementOrThrowException(content.RootElement, "padraoNacional");
            resultado.PadraoNacionalProducao = GetValorJsonBool(padraoNacional, "producao");
            resultado.PadraoNacionalHomologacao = GetValorJsonBool(padraoNacional, "homologacao");

            return resultado;
        }

        private async Task<JsonDocument> Get(string codigoIbge)
        {
            var resultCidade = await _restClient.GetWithPathParam<JsonDocument>(_endpointSegment, codigoIbge);

            // Any status other than 200, including other 2xx codes, counts as a failure, and the
            // parsed body is handed to NotaException.
            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                throw new NotaException(_restClient.StatusCode, resultCidade);
            }

            return resultCidade;
        }

        #endregion
    }
}
