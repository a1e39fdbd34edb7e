using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Rest;
using WelraTia.Notas.Service.Interface.Empresa;

namespace WelraTia.Notas.Service.Empresa
{
    /// <summary>
    /// Classe responsável pelo controle de empresas. Extende funcionalidades da classe <see cref="ServiceBase{TRestClient}"/>
    /// </summary>
    public class EmpresaService : ServiceBase<NotasRestClient>, IEmpresaService
    {
        private IEmpRepository _empRepo;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="context">Contexto</param>
        /// <param name="empRepo">Repository da empresa</param>
        /// <param name="httpContextAccessor">Contexto Http</param>
        /// <param name="cntRepo">Repository do smart</param>
        /// <param name="privinexRepo">Repositorio do twilio</param>
        /// <param name="iniService">Serviço de ini</param>
        public EmpresaService(IHttpContextAccessor context, IEmpRepository empRepo, ICntRepository cntRepo, IPrivinexRepository privinexRepo, IIniService iniService)
            : base("empresa", context, cntRepo, privinexRepo, iniService)
        {
            _empRepo = empRepo;
        }

        /// <summary>
        /// Envia empresa para integração.
        /// </summary>
        /// <returns>Resultado da operação</returns>
        public async Task<ResultadoEmpresa> EnviarEmpresa(int empresaCodigo)
        {
            // MontaEmpresa is called outside the try/catch of the private overload, so a missing
            // company or missing data surfaces to the caller as a GalronixNotaException rather
            // than as a ResultadoEmpresa with Ok false.
            EmpresaRequest? dados = await MontaEmpresa(empresaCodigo);
            return await EnviarEmpresa(dados);
        }

        /// <summary>
        /// Monta dados da empresa para integração.
        /// </summary>
        /// <param name="empresaCodigo">Código da empresa</param>
        /// <returns>Dados da empresa.</returns>
        /// <exception cref="GalronixNotaException">Caso a empresa não seja encontrada.</exception>
        /// <exception cref="GalronixNotaException">Caso algum dado esteja faltando na empresa.</exception>
        public async Task<EmpresaRequest> MontaEmpresa(int empresaCodigo)
        {
            DtoEmpTomador dtoEmp = await _empRepo.GetByKey(empresaCodigo) ?? throw new GalronixNotaException(HttpStatusCode.NotFound, null, Resource.EmpresaNaoCadastradaSmart);

            // This must run before the objects below are built, because EmpRenrorio and Cde are
            // dereferenced there without null checks.
            ValidaDadosEmpresa(dtoEmp);

            Endereco endereco = new Endereco()
            {
                Bairro = dtoEmp.Emp.EmpComp ?? "",
                Cep = dtoEmp.Emp.EmpCep ?? "",
                CodigoCidade = dtoEmp.Cde.CdeIbge?.ToString() ?? "",
                Estado = dtoEmp.Cde.CdeUfeSigla ?? "",
                Logradouro = dtoEmp.Emp.EmpEnd ?? dtoEmp.Emp.EmpEndComp ?? "",
                Numero = dtoEmp.Emp.EmpEndNum ?? "",
                Complemento = dtoEmp.Emp.EmpEndComplemento ?? "",
            };

            ConfiguracaoNfse nfse = new ConfiguracaoNfse()
            {
                Ativo = dtoEmp.EmpRenrorio.EmpRenrorioNtAtivo == "S",
                TipoContrato = dtoEmp.EmpRenrorio.EmpRenrorioNtTipoContrato ?? 0,
                Config = new ConfiguracaoNfseConfig()
                {
                    Producao = dtoEmp.EmpRenrorio.EmpRenrorioNtProducao == "S",
                    NfseNacional = dtoEmp.EmpRenrorio.EmpRenrorioNtNfseNacional == "S",
                    ConsultaNfseNacional = dtoEmp.EmpRenrorio.EmpRenrorioNtConNfseNac == "S",
                    Rps = new ConfiguracaoNfseRps()
                    {
                        Numeracao = new List<ConfiguracaoNfseRpsNumeracao>()
                        {
                            new ConfiguracaoNfseRpsNumeracao()
                            {
                                Serie = dtoEmp.EmpRenrorio.EmpRenrorioNtRpsSerieIni,
                                Numero = dtoEmp.EmpRenrorio.EmpRenrorioNtRpsNumIni ?? 1,
                            }
                        }
                    }
                }
            };

            return new EmpresaRequest()
            {
                CpfCnpj = dtoEmp.Emp.EmpCgc,
                InscricaoMunicipal = RemoveMascara(dtoEmp.Emp.EmpInscMun),
                InscricaoEstadual = RemoveMascara(dtoEmp.Emp.EmpInscEst),
                RazaoSocial = dtoEmp.Emp.EmpRazSoc ?? "",
                NomeFantasia = dtoEmp.Emp.EmpNomeFantasia ?? "",
                Certificado = dtoEmp.EmpRenrorio.EmpRenrorioNtIdCertificado ?? "",
                SimplesNacional = (dtoEmp.Emp.EmpOptanteSimples ?? "N") == "S",
                RegimeTributario = dtoEmp.EmpRenrorio.EmpRenrorioRegimeTributario ?? 0,
                IncentivoFiscal = (dtoEmp.Emp.EmpIncentivadorCultural ?? "N") == "S",
                IncentivadorCultural = (dtoEmp.Emp.EmpIncentivadorCultural ?? "N") == "S",
                RegimeTributarioEspecial = dtoEmp.EmpRenrorio.EmpRenrorioRegEspTributacao ?? 0,
                Endereco = endereco,
                Telefone = new Telefone(dtoEmp.Emp.EmpFone),
                Email = dtoEmp.Emp.EmpEmail ?? "",
                Nfse = nfse,
                Nfe = new ConfiguracaoDemais()
                {
                    Ativo = false,
                    TipoContrato = 0
                },
                Nfce = new ConfiguracaoDemais()
                {
                    Ativo = false,
                    TipoContrato = 0
                },
                Mdfe = new ConfiguracaoDemais()
                {
                    Ativo = false,
                    TipoContrato = 0
                },
                Cfe = new ConfiguracaoDemais()
                {
                    Ativo = false,
                    TipoContrato = 0
                },
                Nfcom = new ConfiguracaoDemais()
                {
                    Ativo = false,
                    TipoContrato = 0
                },
            };
        }

        /// <summary>
        /// Valida os dados da empresa para verificar se todos os dados necessários estão presentes.
        /// </summary>
        /// <param name="dtoEmp">DTO da empresa contendo os dados de integração.</param>
        /// <exception cref="GalronixNotaException">Caso algum dado obrigatório esteja ausente.</exception>
        private static void ValidaDadosEmpresa(DtoEmpTomador dtoEmp)
        {
            // These checks return 500 rather than 404 because the company exists but its
            // registration is incomplete.
            if (dtoEmp.EmpRenrorio == null)
            {
                throw new GalronixNotaException(HttpStatusCode.InternalServerError, null, string.Format(Resource.DadosNaoInformados, "Aba Galronix"));
            }

            if (dtoEmp.Cde == null)
            {
                throw new GalronixNotaException(HttpStatusCode.InternalServerError, null, string.Format(Resource.DadosNaoInformados, "Cidade"));
            }

            if (dtoEmp.Cde.CdeIbge == null)
            {
                throw new GalronixNotaException(HttpStatusCode.InternalServerError, null, string.Format(Resource.DadosNaoInformados, "IBGE (Cidade)"));
            }
        }

        /// <summary>
        /// Envia os dados de integração da empresa para o Galronix e tratar o retorno.
        /// </summary>
        /// <param name="empresa">Empresa a ser enviada.</param>
        /// <returns>Resultado da operação.</returns>
        private async Task<ResultadoEmpresa> EnviarEmpresa(EmpresaRequest empresa)
        {
            ResultadoEmpresa retorno = new ResultadoEmpresa();

            try
            {
                JsonDocument? response;

                // The CpfCnpj from the company record is the key both for the lookup and for the
                // PATCH path, so POST and PATCH target the same record.
                bool empresaExiste = await VerificaSeExiste(empresa.CpfCnpj);

                if (!empresaExiste)
                {
                    response = await Enviar(empresa);
                }
                else
                {
                    response = await Atualiza(empresa);
                }

                retorno.Ok = true;
                retorno.Response = response;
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

        /// <summary>
        /// Realiza o cadastro da empresa no Galronix.
        /// </summary>
        /// <param name="empresa">Empresa a ser cadastrada</param>
        /// <returns>Resposta da solicitação</returns>
        /// <exception cref="NotaException">Erros de comunicação de API e integração</exception>
        private async Task<JsonDocument?> Enviar(EmpresaRequest empresa)
        {
            JsonDocument? response = await _restClient.Post<JsonDocument>(_endpointSegment, empresa);

            // Only 200 counts as success. Any other status, even another 2xx, raises NotaException
            // carrying the response body.
            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                throw new NotaException(_restClient.StatusCode, response);
            }
            return response;
        }

        /// <summary>
        /// Verifica se uma empresa já está cadastrada no Galronix.
        /// </summary>
        /// <param name="cnpj">CNPJ da empresa a ser verificada.</param>
        /// <returns>True se a empresa existir, False caso contrário.</returns>
        private async Task<bool> VerificaSeExiste(string cnpj)
        {
            // The body is discarded, and only the status code decides the result.
            await _restClient.GetWithPathParam<JsonDocument>(_endpointSegment, cnpj);

            // Any non-200 answer, including a server error, is read as "not registered", so the
            // caller then tries a POST.
            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Atualiza a empresa no Galronix.
        /// </summary>
        /// <param name="empresa">Dados da empresa a ser atualizada.</param>
        /// <returns>Resposta da operação de atualização.</returns>
        /// <exception cref="NotaException">Erros de comunicação de API e integração.</exception>
        private async Task<JsonDocument?> Atualiza(EmpresaRequest empresa)
        {
            JsonDocument? response = await _restClient.Patch<JsonDocument>(_endpointSegment, empresa.CpfCnpj, empresa);

            if (_restClient.StatusCode != HttpStatusCode.OK)
            {
                throw new NotaException(_restClient.StatusCode, response);
            }

            return response;
        }

        /// <summary>
        /// Remove a formatação da string, deixando apenas números.
        /// </summary>
        /// <param name="texto">Texto a ser formatado</param>
        /// <returns>Retorna apenas os números do texto</returns>
        private static string RemoveMascara(string? texto)
        {
            if (texto == null)
            {
                return "";
            }

            // Keeps digits only, so "123.456-7" becomes "1234567". A null value yields an empty
            // string instead of null.
            return new string(texto.Where(char.IsDigit).ToArray());
        }
    }
}
