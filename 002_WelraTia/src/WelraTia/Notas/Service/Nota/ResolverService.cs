using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using System.Net;
using System.Text.Json;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Nota;

namespace WelraTia.Notas.Service.Nota
{
    /// <summary>
    /// Classe responsável pelos serviços de status da nota. Extende funcionalidades da classe <see cref="ServiceBase{TRestClient}"/>
    /// </summary>
    public class ResolverService : ServiceBase<NotasRestClient>, IResolverService
    {
        private IConsultarService _consultarService;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="httpContextAccessor">Contexto HTTP</param>
        /// <param name="cntRepo">Repositório do Smart</param>
        /// <param name="privinexRepo">Repositório do Twilio</param>
        /// <param name="consultarService">Serviço de consulta de notas</param>
        /// <param name="iniService">Serviço de configurações do tenant</param>
        public ResolverService(IHttpContextAccessor httpContextAccessor, ICntRepository cntRepo, IPrivinexRepository privinexRepo, IConsultarService consultarService, IIniService iniService)
            : base("nfse/resolve", httpContextAccessor, cntRepo, privinexRepo, iniService)
        {
            _consultarService = consultarService;
        }

        /// <inheritdoc />
        public async Task<string> GetStatusResolve(string id)
        {
            // Only three outcomes are possible: "CANCELADO", "PROCESSANDO" or an empty string. A
            // failed query or a missing resolve block also gives the empty string.
            var notaConsulta = await _consultarService.ConsultarNota(id, false);

            if (notaConsulta.Ok && notaConsulta.ConsultaRetorno.Resolve != null)
            {
                // Both spellings of the cancelled status map to the single value "CANCELADO". This
                // is checked only when the resolve succeeded, and it wins over the processing
                // check below.
                if (notaConsulta.ConsultaRetorno.Resolve.Success)
                {
                    if (notaConsulta.ConsultaRetorno.Status == "CANCELADA" || notaConsulta.ConsultaRetorno.Status == "CANCELADO")
                    {
                        return "CANCELADO";
                    }
                }

                if (notaConsulta.ConsultaRetorno.Resolve.Status == "PROCESSANDO")
                {
                    return notaConsulta.ConsultaRetorno.Resolve.Status;
                }
            }

            return "";
        }

        /// <summary>
        /// Busca o resolve de uma nota.
        /// </summary>
        /// <param name="nfl">Dados da nota</param>
        /// <returns>Mensagem de retorno da operação</returns>
        public async Task<string> ResolverNota(Nfl nfl)
        {
            // A successful result only means the resolve request was accepted. That is why the
            // message asks the user to query again later instead of reporting the note as
            // resolved.
            var resultado = await Resolver(nfl);

            if (resultado.Ok)
            {
                return "Foi necessário Resolver a nota internamente. Por favor, aguarde alguns minutos e realizar a consulta novamente.";
            }
            else
            {
                return resultado.MensagemErro;
            }
        }

        /// <summary>
        /// Resolve da nota.
        /// </summary>
        /// <param name="nfl">Dados da nota.</param>
        /// <returns>Resultado da consulta</returns>
        private async Task<ResultadoResolve> Resolver(Nfl nfl)
        {
            ResultadoResolve retorno = new ResultadoResolve(nfl.NflSerie, nfl.NflNum);

            // Never throws. Every failure comes back as Ok = false with the exception message, so
            // callers only need to check Ok.
            try
            {
                JsonDocument? response = await Resolve(nfl.NflNtId);

                retorno.Ok = true;
                retorno.Response = response;
                retorno.MensagemErro = null;
            }
            catch (NotaException ex)
            {
                retorno.Ok = false;
                // NotaException carries the API body, which is kept so the caller can inspect it.
                // Other exceptions carry no body.
                retorno.Response = ex.Retorno;
                retorno.MensagemErro = ex.Message;
            }
            catch (Exception ex)
            {
                retorno.Ok = false;
                retorno.Response = null;
                retorno.MensagemErro = ex.Message;
            }

            return retorno;
        }

        /// <summary>
        /// Chama a API do Galronix para resolver a nota.
        /// </summary>
        /// <returns>Resposta da solicitação</returns>
        /// <exception cref="NotaException">Erros de comunicação de API e integração</exception>
        private async Task<JsonDocument?> Resolve(string id)
        {
            // The POST has no body. The 10 minute timeout allows a slow resolve to finish before
            // the call gives up.
            JsonDocument? response = await _restClient.Post<JsonDocument>($"{_endpointSegment}/{id}", null, TimeSpan.FromMinutes(10));

            // Anything other than 200 counts as a failure, including other 2xx codes.
            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                throw new NotaException(_restClient.StatusCode, response);
            }
            return response;
        }  
    }
}
