/*
 * Builds the service section of a nota from the note DTO and its tomador. GetServico first fills
 * the gross values, then runs taxes, activity, approximate tax totals, net value, description and
 * foreign-trade data, in that order, all writing into one shared Servico. The order matters.
 * Retencao and Iss must exist before MontaValores subtracts them. MontaAtividade sets CodigoNbs
 * and IdNbs, which the tax-total step needs. That step sets TributacaoTotal.Fonte, which
 * MontaDiscriminacao appends.
 */
using System.Globalization;
using System.Text;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Servico
{
    using Servico = WelraTia.Notas.Model.Servico;
    using Tomador = WelraTia.Notas.Model.Tomador;
    public class ServicoService : IServicoService
    {
        private readonly IImpostosService _impostosService;
        private readonly IAtividadeService _atividadeService;
        private readonly APIUtils.Settings.IIniService _iniService;
        private readonly ITributacaoTotalService _tributacaoTotalService;
        private readonly IInformacaoExteriorService _informacaoExteriorService;
        private readonly IIbsCbsService _ibsCbsService;
        private readonly IEmpCfgRepository _empCfgRepo;
        private const string FatureIni = "FATURE";

        public ServicoService(IImpostosService impostosService, IAtividadeService atividadeService, APIUtils.Settings.IIniService iniService, ITributacaoTotalService tributacaoTotalService, IInformacaoExteriorService informacaoExteriorService, IIbsCbsService ibsCbsService, IEmpCfgRepository empCfgRepo)
        {
            _impostosService = impostosService;
            _atividadeService = atividadeService;
            _iniService = iniService;
            _tributacaoTotalService = tributacaoTotalService;
            _informacaoExteriorService = informacaoExteriorService;
            _ibsCbsService = ibsCbsService;
            _empCfgRepo = empCfgRepo;
        }

        public async Task<Servico> GetServico(DtoNotas dtoNotas, Tomador tomador)
        {
            // Gross service value includes interest/penalty, while the calculation base excludes
            // it and subtracts the unconditional discount. Example: NflValor 1000, NflJurosMulta
            // 50, NflDescontoIncondicional 100 gives Servico 1050 and BaseCalculo 900. Liquido
            // starts at 0 and is set later by MontaValores.
            var servico = new Servico
            {
                Valor = new Valor
                {
                    Servico = dtoNotas.Nfl.NflValor + dtoNotas.Nfl.NflJurosMulta,
                    Juros = dtoNotas.Nfl.NflJurosMulta,
                    BaseCalculo = dtoNotas.Nfl.NflValor - dtoNotas.Nfl.NflDescontoIncondicional,
                    Deducoes = dtoNotas.Nfl.NflImpostos,
                    DescontoCondicionado = dtoNotas.Nfl.NflDesconto,
                    DescontoIncondicionado = dtoNotas.Nfl.NflDescontoIncondicional,
                    Liquido = 0
                }
            };

            // Taxes run first because MontaValores reads Retencao and Iss, and the retention
            // responsible is decided here.
            await MontaImpostos(dtoNotas, servico, tomador);
            await MontaAtividade(dtoNotas, servico, tomador);
            // Needs CodigoNbs and IdNbs from MontaAtividade. If they are missing, TributacaoTotal
            // stays unset.
            await _tributacaoTotalService.MontaTributacaoTotal(dtoNotas, servico);
            MontaValores(dtoNotas, servico);
            // Runs after the tax-total step so the source text can be appended to the description.
            await MontaDiscriminacao(dtoNotas, servico);
            _informacaoExteriorService.GetInfExterior(dtoNotas, tomador, servico);
            return servico;
        }

        /// <summary>
        /// Net value starts from NflValor, excluding interest, and subtracts each retained tax.
        /// Example: NflValor 1000 with ISS retained 50 and IRRF retained 15 gives 935.
        /// </summary>
        private static void MontaValores(DtoNotas dtoNotas, Servico servico)
        {
            servico.Valor.Liquido = dtoNotas.Nfl.NflValor;
            // With this setting on, PIS, COFINS and CSLL are subtracted from the combined amounts
            // held in the Csll retention, without checking any Retido flag.
            if (dtoNotas.EmpRenrorio.EmpRenrorioRetNt007 == "S")
            {
                servico.Valor.Liquido -= servico.Retencao?.Csll?.PisRetido ?? 0;
                servico.Valor.Liquido -= servico.Retencao?.Csll?.CofinsRetido ?? 0;
                servico.Valor.Liquido -= servico.Retencao?.Csll?.CsllRetido ?? 0;
            }
            else
            {
                if (servico.Retencao?.Pis?.Retido == true)
                {
                    servico.Valor.Liquido -= servico.Retencao?.Pis?.Valor ?? 0;
                }
                if (servico.Retencao?.Cofins?.Retido == true)
                {
                    servico.Valor.Liquido -= servico.Retencao?.Cofins?.Valor ?? 0;
                }
                if (servico.Retencao?.Csll?.Retido == true)
                {
                    servico.Valor.Liquido -= servico.Retencao?.Csll?.Valor ?? 0;
                }
            }
            
            if (servico.Retencao?.Inss?.Retido == true)
            {
                servico.Valor.Liquido -= servico.Retencao?.Inss?.Valor ?? 0;
            }
            if (servico.Retencao?.Irrf?.Retido == true)
            {
                servico.Valor.Liquido -= servico.Retencao?.Irrf?.Valor ?? 0;
            }
            if (servico.Iss.Retido)
            {
                servico.Valor.Liquido -= servico.Iss.Valor;
            }
            // When the note marks its taxes as retained, the Deducoes amount (NflImpostos) is
            // subtracted as well.
            if (dtoNotas.Nfl.NflImpostosRet == "S")
            {
                servico.Valor.Liquido -= servico.Valor.Deducoes;
            }
        }

        /// <summary>
        /// Retention is fetched before ISS, and ISS receives the servico that already carries
        /// Retencao.
        /// </summary>
        private async Task MontaImpostos(DtoNotas dtoNotas, Servico servico, Tomador tomador)
        {
            servico.Retencao = await _impostosService.GetRetencao(dtoNotas, servico);
            servico.Iss = await _impostosService.GetIss(dtoNotas, servico);

            if (servico.Iss?.Retido ?? false)
            {
                // The tomador becomes responsible only when ISS is retained and the recipient is
                // the tomador itself. Otherwise ResponsavelRetencao keeps its default.
                if (tomador.Destinatario.Indicador == EnumNota.DestinatarioProprioTomador)
                    servico.ResponsavelRetencao = EnumNota.IssResponsavelRetencaoTomador;
            }

            // A null setting counts as "N".
            if ((dtoNotas.EmpRenrorio.EmpRenrorioNtEnvApurPro ?? "N") == "S")
                servico.ApuracaoPropria = _impostosService.GetApuracaoPropria(dtoNotas, servico);
        }

        private async Task MontaAtividade(DtoNotas dtoNotas, Servico servico, Tomador tomador)
        {
            var atividade = await _atividadeService.GetAtividade(dtoNotas);
            servico.Codigo = atividade.Codigo;

            if (dtoNotas.EmpRenrorio.EmpRenrorioNtEnvCodTrib == "S")
                servico.CodigoTributacao = atividade.CodigoTributacao;

            // Cnae is explicitly cleared when sending is disabled, rather than left untouched.
            servico.Cnae = dtoNotas.EmpRenrorio.EmpRenrorioEnviarCnae == "S" ? atividade.Cnae : null;

            // The CADGF/NTREFORMA ini key, defaulting to "N", gates all NBS and IBS/CBS fields
            // below.
            var sNtReforma = await _iniService.FindBySectionAndKey("CADGF", "NTREFORMA", "N");

            if (sNtReforma == "S")
            {
                if (dtoNotas.EmpRenrorio.EmpRenrorioNtEnvCodigoNbs == "S")
                {
                    // When NBS sending is enabled, a blank NBS code rejects the whole note with
                    // BadRequest.
                    if (string.IsNullOrEmpty(atividade.CodigoNbs))
                        throw new GalronixNotaException(System.Net.HttpStatusCode.BadRequest, null, Resource.NbsNotSpecified);

                    servico.CodigoNbs = atividade.CodigoNbs;
                }

                // These are copied whether or not CodigoNbs was set.
                servico.CodigoContribuinte = atividade.CodigoContribuinte;
                servico.IdNbs = atividade.IdNbs;
                servico.CodigoServicoNacional = atividade.CodigoServicoNacional;

	            await _ibsCbsService.MontaIbsCbs(dtoNotas, servico, tomador, atividade);
            }
        }

        private async Task MontaDiscriminacao(DtoNotas dtoNotas, Servico servico)
        {
            var discriminacao = "";
            // The activity description is used only when FATURE/IMP_DISOBS is "S". A generic text
            // replaces it when it is empty, unless the company's RMVSP value is something other
            // than "N".
            if (await _iniService.FindBySectionAndKey(FatureIni, "IMP_DISOBS", "N") == "S")
            {
                discriminacao = dtoNotas.Atv?.AtvDescr ?? "";
                var removerServicosPrestados = await _empCfgRepo.GetValor("RMVSP", dtoNotas.Emp.EmpCod, "N");
                if (string.IsNullOrEmpty(discriminacao) && removerServicosPrestados == "N")
                {
                    discriminacao = "Servicos Prestados";
                }
            }
            var discriminacaoCompleta = "";
            if (!string.IsNullOrEmpty(discriminacao))
            {
                // Produces "description|observation". Example: "Consultoria" and "Ref:
                // março\r\nParcela 1" become "Consultoria|Ref marco|Parcela 1" after the three
                // clean-ups.
                discriminacaoCompleta = discriminacao + "|";
            }
            discriminacaoCompleta += dtoNotas.Nfl.NflObs;
            discriminacaoCompleta = RemoverMascara(discriminacaoCompleta);
            discriminacaoCompleta = RemoverAcentos(discriminacaoCompleta);
            discriminacaoCompleta = RemoverEnter(discriminacaoCompleta);
	        // The source is appended after cleaning, so its characters are kept as-is. It is added
	        // only when the text is not empty.
	        if (!string.IsNullOrEmpty(discriminacaoCompleta) && servico.TributacaoTotal != null && !string.IsNullOrEmpty(servico.TributacaoTotal.Fonte))
	        {
		        discriminacaoCompleta = discriminacaoCompleta + "|" + servico.TributacaoTotal.Fonte;
	        }
			servico.Discriminacao = discriminacaoCompleta;
        }
        /// <summary>
        /// Drops every ':', '-', '(', ')' and '?' anywhere in the text, then trims the ends. Null
        /// or empty input is returned unchanged.
        /// </summary>
        private static string RemoverMascara(string texto)
        {
            const string mascara = ":-()?";
            if (string.IsNullOrEmpty(texto)) return texto;

            var caracteres = texto.Where(c => !mascara.Contains(c)).ToArray();
            return new string(caracteres).Trim();
        }

        private static string RemoverEnter(string texto)
        {
            if (string.IsNullOrEmpty(texto)) return texto;

            // CRLF is replaced first so a Windows line break becomes a single "|". Lone LF or CR
            // characters are then just removed.
            return texto
                .Replace("\r\n", "|")
                .Replace("\n", "")
                .Replace("\r", "");
        }
        private static string RemoverAcentos(string texto)
        {
            if (string.IsNullOrWhiteSpace(texto))
                return texto;

            // FormD splits an accented letter into its base letter plus combining marks. Dropping
            // the marks and recomposing turns "ç" into "c" and "ã" into "a".
            var normalizedString = texto.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (var c in normalizedString)
            {
                var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
                if (unicodeCategory != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
