/*
 * Cancels notes through a remote REST endpoint and keeps the local Nfl record and its linked rows
 * in step with the result. Cancellation takes two calls. SolicitacaoCancelamentoNotas posts the
 * request, stores the returned protocol and marks the note as awaiting cancellation.
 * ConsultarCancelamentoNota later checks that protocol's status and applies it. On cancellation,
 * AtualizaNotaParaCancelado changes the note and unlinks its dependent rows, and the caller's
 * Commit persists the changes. A rejection is either handed to the resolver service, when the
 * issuing company is configured for that, or reported with the remote message.
 */
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using Microsoft.AspNetCore.Http;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Nota
{
    /// <summary>
    /// Both public entry points return a ResultadoNotasNacional instead of throwing for remote
    /// failures, though local lookups in the update steps can still throw NotFoundException.
    /// </summary>
    public class CancelarService : ServiceBase<NotasRestClient>, ICancelarService
    {

        INflRepository nflRepository;
        INfsRepository nfsRepository;
        IMnsRepository mnsRepository;
        IEmpCfgRepository empCfgRepository;
        INfxRepository nfxRepository;
        IEmpRenrorioRepository empRenrorioRepository;

        IResolverService resolverService;
        IConsultarService consultarService;

        /// <summary>
        /// The "nfse/cancelar" segment given to the base becomes _endpointSegment, from which the
        /// POST path (segment + "/" + id) and the status path (segment + "/status") are built.
        /// </summary>
        public CancelarService(IHttpContextAccessor context,
            INflRepository nflRepo, INfsRepository nfsRepo, IMnsRepository mnsRepo, 
            IEmpCfgRepository empCfgRepo, ICntRepository cntRepo, IPrivinexRepository privinexRepo, 
            INfxRepository nfxRepo, IEmpRenrorioRepository empRenrorioRepo,
            IResolverService resolveService, IConsultarService consultarService,
            IIniService iniService  ) : base("nfse/cancelar", context, cntRepo, privinexRepo, iniService)
        {
            this.nflRepository = nflRepo;
            this.nfsRepository = nfsRepo;
            this.mnsRepository = mnsRepo;
            this.empCfgRepository = empCfgRepo;
            this.nfxRepository = nfxRepo;
            this.empRenrorioRepository = empRenrorioRepo;
            this.resolverService = resolveService;
            this.consultarService = consultarService;
        }

        /// <summary>
        /// The id is first checked locally; an unknown id yields a result with empty series, number
        /// 0 and Ok false, without any remote call.
        /// </summary>
        public async Task<ResultadoNotasNacional> ConsultarCancelamentoNota(string id)
        {
            DatabaseContext.Model.Nfl nfl = await this.nflRepository.GetById(id);
            if (nfl == null) {
                ResultadoNotasNacional naoEncontrada = new ResultadoNotasNacional("", 0);
                naoEncontrada.Ok = false;
                naoEncontrada.Response = null;
                naoEncontrada.MensagemErro = "Nota não encontrada.";
                return naoEncontrada;
            }
            ResultadoNotasNacionalConsulta consulta = await this.consultarService.ConsultarNota(id, false);
            // If the general note query already reports CANCELADO, the note is cancelled locally
            // and committed without querying the cancellation protocol.
            if ((consulta.Ok) && (consulta.ConsultaRetorno.Status == "CANCELADO")) {
                await this.AtualizaNotaParaCancelado(nfl);
                this.nflRepository.Update(nfl);
                // AtualizaNotaParaCancelado only marks entities as updated; this Commit is what
                // persists the changes to the note and its linked rows.
                await this.nflRepository.Commit();
                ResultadoNotasNacional cancelada = new ResultadoNotasNacional(nfl.NflSerie, nfl.NflNum);
                cancelada.Ok = true;
                return cancelada;
            }            
            
            // Otherwise the stored cancellation protocol is queried, and the note is updated
            // according to the returned status.
            ResultadoNotasNacional retorno = await this.ConsultarCancelamento(nfl);
            await this.AtualizaNotaByConsultaCancelamento(retorno);
            return retorno;
        }

        public async Task<ResultadoNotasNacional> SolicitacaoCancelamentoNotas(NotaRequestConsulta model)
        {
            ResultadoNotasNacional retorno = await this.SolicitarCancelamento(model);
            await this.AtualizaNotaBySolicitarCancelamento(retorno);
            return retorno;
        }

        /// <summary>
        /// Does nothing when the remote call failed. A note that vanished locally raises
        /// NotFoundException, and the status is read from the "data" object of the response.
        /// </summary>
        private async Task AtualizaNotaByConsultaCancelamento(ResultadoNotasNacional retorno)
        {
            if (!retorno.Ok) return;
            DatabaseContext.Model.Nfl nota = await this.nflRepository.GetByKey(retorno.Serie, retorno.Numero);
            if (nota == null) throw new NotFoundException("Nota não encontrada");
            JsonElement contentElement = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "data");
            string status = GetValorJson(contentElement, "status");
            switch (status)
            {
                case "CONCLUIDO":
                    await this.AtualizaNotaParaCancelado(nota);
                    break;
                // Ok is forced to false and turns true again only when the resolver path returns
                // an empty message, which happens only when the resolver reports CANCELADO.
                case "REJEITADO":
                    retorno.Ok = false;
                    string mensagem = await this.ProcessaStatusRejeitado(nota, retorno, contentElement);
                    if (String.IsNullOrEmpty(mensagem)) retorno.Ok = true;
                    retorno.MensagemErro = mensagem;
                    break;
                // Any other status, such as one still pending, returns before Update and Commit,
                // so the record is left untouched until a later query.
                default:
                    return;
            }
            this.nflRepository.Update(nota);
            await this.nflRepository.Commit();
        }

        /// <summary>
        /// Returns an empty string when the note ended up cancelled, and an error message
        /// otherwise. Companies flagged by ExecutaResolveAposCancelarFalhar use the resolver
        /// instead of the remote rejection text.
        /// </summary>
        private async Task<string> ProcessaStatusRejeitado(DatabaseContext.Model.Nfl nota, ResultadoNotasNacional retorno, JsonElement contentElement)
        {
            string mensagem = "";
            int? empCod = await this.nflRepository.GetEmpresaEmitenteByKey(nota.NflSerie, nota.NflNum);
            if (empCod == null) throw new NotFoundException("Empresa da nota não encontrada");

            if (await this.empRenrorioRepository.ExecutaResolveAposCancelarFalhar(empCod.Value)) {
                // The resolver is asked about the note's remote id. CANCELADO cancels locally,
                // PROCESSANDO asks the user to retry later, and any other status triggers
                // ResolverNota, whose returned text becomes the message.
                string status = await this.resolverService.GetStatusResolve(nota.NflNtId);
                switch (status)
                {
                    case "CANCELADO":
                        await this.AtualizaNotaParaCancelado(nota);
                        mensagem = "";
                        break;
                    case "PROCESSANDO":
                        mensagem = "A nota está em processamento de cancelamento. Por favor, aguarde alguns minutos e realizar a consulta novamente.";
                        break;
                    default:
                        string resultadoResolver = await this.resolverService.ResolverNota(nota);
                        mensagem = resultadoResolver;
                        break;
                }
                return mensagem;
            }

            try
            {
                mensagem = GetValorJson(contentElement, "response");
                // An empty "response" value is thrown on purpose, so it shares the fallback text
                // with a missing or unreadable field.
                if (String.IsNullOrEmpty(mensagem)) throw new Exception();
            }
            catch (Exception)
            {
                mensagem = "Erro não valorizado. Cancelamento da nota rejeitado.";
            }
            // A rejected cancellation moves the RPS status back from awaiting cancellation to
            // processed with success, leaving the note active; the caller commits this.
            this.AtualizaNotaParaProcessadoComSucesso(nota);
            return mensagem;
        }

        /// <summary>
        /// Sets the cancelled RPS status, status "C" and the local cancellation time, then detaches
        /// every Nfs and Mns row pointing at the note and clears the stored XML and PDF.
        /// </summary>
        private async Task AtualizaNotaParaCancelado(DatabaseContext.Model.Nfl nfl)
        {
            nfl.NflRpsStatus = EnumNota.StatusRpsCancelado; 
            nfl.NflStatus = "C";           
            nfl.NflDthrCanc = DateTime.Now;
            // The company setting RPSTS defaults to "N" when absent. Only "S" clears the RPS
            // series and number.
            string regenerarRps = await this.empCfgRepository.GetValor("RPSTS", nfl.NflEmpCod, "N"); 
            if (regenerarRps == "S")
            {
                nfl.NflRpsSerie = null;
                nfl.NflRpsNumero = null;
            }
            // Series and number are cleared, including the Medico pair, so these rows no longer
            // reference the cancelled note.
            foreach (DatabaseContext.Model.Nfs nfs in await this.nfsRepository.FindByNfl(nfl.NflSerie, nfl.NflNum))
            {
                nfs.NfsNflSerie = null;
                nfs.NfsNflNum = null;
                nfs.NfsNflSerieMedico = null;
                nfs.NfsNflNumMedico = null;
                this.nfsRepository.Update(nfs);
            }
            foreach (DatabaseContext.Model.Mns mns in await this.mnsRepository.FindByNfl(nfl.NflSerie, nfl.NflNum))
            {
                mns.MnsNflSerie = null;
                mns.MnsNflNum = null;
                this.mnsRepository.Update(mns);
            }
            // The note may have no Nfx row; when there is none, the XML/PDF step is skipped.
            DatabaseContext.Model.Nfx nfx = await this.nfxRepository.FindByKey(nfl.NflSerie, nfl.NflNum);
            if (nfx != null) 
            {
                nfx.NfxXml = null;
                nfx.NfxPdf = null;
                this.nfxRepository.Update(nfx);
            }
        }

        private void AtualizaNotaParaProcessadoComSucesso(DatabaseContext.Model.Nfl nfl)
        {
            nfl.NflRpsStatus = EnumNota.StatusRpsProcessadoComSucesso;
        }

        /// <summary>
        /// Any non-200 reply becomes a NotaException carrying the status code and the parsed body,
        /// so callers can tell remote rejections from other failures.
        /// </summary>
        private async Task<JsonDocument> ConsultaCancelamento(string protocolo)
        {
            JsonDocument retorno = await _restClient.GetWithPathParam<JsonDocument>(_endpointSegment + "/status", protocolo);
            if (_restClient.StatusCode != System.Net.HttpStatusCode.OK) throw new NotaException(_restClient.StatusCode, retorno);
            return retorno;
        }

        /// <summary>
        /// Never lets exceptions escape. A NotaException keeps the remote body with no message,
        /// while other exceptions keep only their message and a null Response.
        /// </summary>
        private async Task<ResultadoNotasNacional> ConsultarCancelamento(DatabaseContext.Model.Nfl nfl)
        {
            ResultadoNotasNacional retorno = new ResultadoNotasNacional(nfl.NflSerie, nfl.NflNum);
            try
            {
                JsonDocument doc = await ConsultaCancelamento(nfl.NflNtCancelamentoProtocolo);
                retorno.Response = doc;
                retorno.Ok = true;
                retorno.Response = doc;
                retorno.MensagemErro = null;
            }
            catch (NotaException e)
            {
                retorno.Ok = false;
                retorno.Response = e.Retorno;
                retorno.MensagemErro = null;
            }
            catch (Exception e)
            {
                retorno.Ok = false;
                retorno.Response = null;
                retorno.MensagemErro = e.Message;
            }
            return retorno;
        }

        /// <summary>
        /// Unlike the status path, a note missing locally is skipped silently here. The stored
        /// protocol is what ConsultarCancelamento later sends to the status endpoint.
        /// </summary>
        private async Task AtualizaNotaBySolicitarCancelamento(ResultadoNotasNacional retorno)
        {
            if (!retorno.Ok) return;
            DatabaseContext.Model.Nfl nfl = await this.nflRepository.GetByKey(retorno.Serie, retorno.Numero);
            if (nfl == null) return;
            JsonElement contentElement = TryGetJsonElementOrThrowException(retorno.Response.RootElement, "data");
            string protocol = GetValorJson(contentElement, "protocol");
            nfl.NflNtCancelamentoProtocolo = protocol;
            nfl.NflRpsStatus = EnumNota.StatusRpsAguardandoCancelamento;

            this.nflRepository.Update(nfl);
            await this.nflRepository.Commit();
        }

        private async Task<ResultadoNotasNacional> SolicitarCancelamento(NotaRequestConsulta nota)
        {
            // The not-found case returns a separate result with an empty series instead of this
            // one, so callers cannot match it back to the requested key.
            ResultadoNotasNacional retorno = new ResultadoNotasNacional(nota.Serie, nota.Numero);
            DatabaseContext.Model.Nfl nfl = await this.nflRepository.GetByKey(nota.Serie, nota.Numero);
            if (nfl == null) {
                ResultadoNotasNacional naoEncontrada = new ResultadoNotasNacional("", 0);
                naoEncontrada.Ok = false;
                naoEncontrada.Response = null;
                naoEncontrada.MensagemErro = "Nota não encontrada.";
                return naoEncontrada;
            }
            // The reason is read outside the try block, so a failure while loading cancellation
            // data propagates to the caller instead of landing in the result.
            NotaRequestMotivoCancelamento motivoCancelamento = await this.GetMotivoCancelamento(nota);

            try
            {
                JsonDocument doc = await this.EnviaSolicitacaoCancelamento(nfl.NflNtId, motivoCancelamento);
                retorno.Response = doc;
                retorno.Ok = true;
                retorno.Response = doc;
                retorno.MensagemErro = null;
            }
            catch (NotaException e)
            {
                retorno.Ok = false;
                retorno.Response = e.Retorno;
                retorno.MensagemErro = null;
            }
            catch (Exception e)
            {
                retorno.Ok = false;
                retorno.Response = null;
                retorno.MensagemErro = e.Message;
            }
            return retorno;
        }

        /// <summary>
        /// When the company does not send a reason code, motivoCancelamento is null and is posted
        /// as the request body.
        /// </summary>
        private async Task<JsonDocument> EnviaSolicitacaoCancelamento(string id, NotaRequestMotivoCancelamento motivoCancelamento = null)
        {
            JsonDocument retorno = await _restClient.Post<JsonDocument>(_endpointSegment + "/" + id, motivoCancelamento);
            if (_restClient.StatusCode != System.Net.HttpStatusCode.OK) throw new NotaException(_restClient.StatusCode, retorno);
            return retorno;
        }

        /// <summary>
        /// A reason is sent only when EnviaCodigoCancelamento is "S". A non-empty CodigoMotivoFixo
        /// takes precedence over the note's own CodigoMotivo; for example, with an empty fixed code
        /// the note's code is used. The Motivo text is always copied alongside.
        /// </summary>
        private async Task<NotaRequestMotivoCancelamento> GetMotivoCancelamento(NotaRequestConsulta nota)
        {
            DatabaseContext.DTO.DtoCancelamento cancel = await this.nflRepository.GetDadosCancelamento(nota.Serie, nota.Numero);
            NotaRequestMotivoCancelamento request = new NotaRequestMotivoCancelamento();
            if (cancel.EnviaCodigoCancelamento == "S")
            {
                if (!String.IsNullOrEmpty(cancel.CodigoMotivoFixo))
                {
                    request.Codigo = cancel.CodigoMotivoFixo;
                }
                else
                {
                    request.Codigo = cancel.CodigoMotivo;
                }
                request.Motivo = cancel.MotivoCancelamento;
            }
            else
            {
                request = null;
            }
            return request;
        }
    }
}
