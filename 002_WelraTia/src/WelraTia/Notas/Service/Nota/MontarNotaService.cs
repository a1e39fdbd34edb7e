using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Service.Tomador.Interface;

namespace WelraTia.Notas.Service.Nota
{
    using Servico = WelraTia.Notas.Model.Servico;
    using Tomador = WelraTia.Notas.Model.Tomador;
    /// <summary>
    /// Service responsável pela montagem dos dados das notas fiscais de serviço para envio à API Galronix.
    /// </summary>
    public class MontarNotaService : IMontarNotaService
    {
        /// <summary>
        /// Repositório de acesso aos dados de notas fiscais.
        /// </summary>
        private INflRepository _nflRepo;

        /// <summary>
        /// Serviço responsável por montar os dados do serviço.
        /// </summary>
        private IServicoService _servicoService;

        /// <summary>
        /// Serviço responsável por montar os dados do tomador.
        /// </summary>
        private ITomadorService _tomadorService;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="nflRepo">Repositório de notas fiscais.</param>
        /// <param name="servicoService">Serviço de montagem de serviços.</param>
        /// <param name="tomadorService">Serviço de montagem de tomadores.</param>
        public MontarNotaService(INflRepository nflRepo, IServicoService servicoService, ITomadorService tomadorService)
        {
            _nflRepo = nflRepo;
            _servicoService = servicoService;
            _tomadorService = tomadorService;
        }

        /// <summary>
        /// Monta todas as notas fiscais de serviço a partir da lista de solicitações de envio informada.
        /// </summary>
        /// <param name="notas">Lista de solicitações de envio de notas.</param>
        /// <returns>Lista com os envios de notas nacionais montados.</returns>
        public async Task<List<EnvioNotaNacional>> MontaTodasNFSe(List<NotaRequestEnvio> notas)
        {
            // There is one entry per request, in request order. A failure adds an entry with
            // EmiteNota false instead of stopping the batch.
            List<EnvioNotaNacional> retornos = new List<EnvioNotaNacional>();

            foreach (NotaRequestEnvio nota in notas)
            {
                // passo holds the last step started, so a generic exception can name where
                // building stopped through GetPasso.
                int passo = 0;

                try
                {
                    passo = 1;
                    DtoNotas? dto = await _nflRepo.GetForNota(nota.Serie, nota.Numero);

                    // NotFoundException messages are stored as they are, without the step prefix
                    // added in the generic catch.
                    if (dto == null || dto.Nfl == null)
                    {
                        throw new NotFoundException("Nota não encontrada");
                    }

                    // Checked here because several NFSe fields below read dto.EmpRenrorio
                    // directly.
                    if (dto.EmpRenrorio == null)
                    {
                        throw new NotFoundException("Dados da Empresa Emissora (Galronix) não configurados");
                    }

                    passo = 2;
                    Tomador? tomador = await _tomadorService.GetTomador(nota.Serie, nota.Numero);

                    if (tomador == null)
                    {
                        throw new NotFoundException("Tomador não encontrado");
                    }

                    passo = 3;
                    Servico servico = await _servicoService.GetServico(dto, tomador);

                    passo = 4;
                    // Can be null when the nota has no RPS series, and nFSe.Rps is then left null.
                    Rps? rps = MontaRps(dto);

                    passo = 5;
                    NFSe nFSe = new NFSe()
                    {
                        IdIntegracao = NovoIdIntegracao(dto),
                        Prestador = new Prestador() { CpfCnpj = dto.Emp.EmpCgc },
                        VersaoEsquema = dto.EmpRenrorio.EmpRenrorioNtVersao,
                    };

                    passo = 6;
                    nFSe.Tomador = tomador;
                    nFSe.Servico = new[] { servico };
                    // A null CdeIbge gives a null Codigo. A null dto.Cde throws and is reported
                    // under step 6.
                    nFSe.CidadePrestacao = new CidadePrestacao() { Codigo = dto.Cde.CdeIbge?.ToString(), Descricao = dto.Cde.CdeNome };
                    nFSe.NaturezaTributacao = dto.EmpRenrorio.EmpRenrorioNatTributacao;
                    nFSe.RegimeApuracaoTributaria = dto.EmpRenrorio.EmpRenrorioRegApurTrib;
                    nFSe.Rps = rps;
                    nFSe.InformacoesComplementares = dto.EmpRenrorio.EmpRenrorioOutrasInfo;

                    passo = 7;
                    EnvioNotaNacional envioNotaNacional = new EnvioNotaNacional()
                    {
                        Serie = nota.Serie,
                        Numero = nota.Numero,
                        Nfses = nFSe,
                    };

                    retornos.Add(envioNotaNacional);
                }
                catch (NotFoundException ex)
                {
                    retornos.Add(new EnvioNotaNacional()
                    {
                        Serie = nota.Serie,
                        Numero = nota.Numero,
                        EmiteNota = false,
                        ErrorMessage = ex.Message,
                    });
                }
                catch (Exception ex)
                {
                    // For example, a failure in step 4 produces "Erro montando a nota: Montando
                    // RPS -- " followed by the exception message.
                    string msgPasso = GetPasso(passo);

                    retornos.Add(new EnvioNotaNacional()
                    {
                        Serie = nota.Serie,
                        Numero = nota.Numero,
                        EmiteNota = false,
                        ErrorMessage = $"Erro montando a nota: {msgPasso} -- {ex.Message}",
                    });
                }
            }

            return retornos;
        }

        /// <summary>
        /// Retorna a descrição textual do passo informado.
        /// </summary>
        /// <param name="passo">Número do passo.</param>
        /// <returns>Descrição do passo correspondente.</returns>
        private static string GetPasso(int passo)
        {
            // The numbers must stay in step with the passo assignments in MontaTodasNFSe. An
            // unmatched value yields "Passo desconhecido".
            return passo switch
            {
                1 => "Buscando dados da nota fiscal",
                2 => "Buscando dados do tomador",
                3 => "Buscando dados do serviço",
                4 => "Montando RPS",
                5 => "Montando NFSe 1",
                6 => "Montando NFSe 2",
                7 => "Montando NFSe 3",
                _ => "Passo desconhecido",
            };
        }

        /// <summary>
        /// Monta os dados do RPS a partir dos dados da nota fiscal.
        /// </summary>
        /// <param name="dto">DTO com os dados da nota fiscal.</param>
        /// <returns>Objeto Rps montado ou null se a série estiver vazia.</returns>
        private Rps? MontaRps(DtoNotas dto)
        {
            Rps? rps = null;

            // An RPS is built only when a series is present. A null NflRpsNumero defaults to 1.
            if (!string.IsNullOrEmpty(dto.Nfl.NflRpsSerie))
            {
                rps = new Rps()
                {
                    Competencia = dto.Nfl.NflDtEmissao.ToString("yyyy-MM-dd"),
                    DataEmissao = dto.Nfl.NflDtEmissao.ToString("yyyy-MM-dd HH:mm:ss"),
                    DataVencimento = dto.Nfl.NflDtVcto.ToString("yyyy-MM-dd HH:mm:ss"),
                    Serie = dto.Nfl.NflRpsSerie,
                    Numero = dto.Nfl.NflRpsNumero ?? 1,
                };
            }

            return rps;
        }
        /// <summary>
        /// Gera um novo ID de integração com base na série e número da nota.
        /// </summary>
        /// <param name="dto">DTO com os dados da nota fiscal.</param>
        /// <returns>ID de integração no formato "serie.numero".</returns>
        private string NovoIdIntegracao(DtoNotas dto)
        {
            // For example, serie "A" with number 15 gives "A.15".
            return $"{dto.Nfl.NflSerie}.{dto.Nfl.NflNum}";
        }
    }
}
