/*
 * Assembles the service activity for an invoice. The service item, taxation code and CNAE each
 * come from the first non-empty source among the invoice, the company record and, last, the FATURE
 * section of the INI configuration; CNAE also tries the company repository before the INI. The
 * CNAE and the company's city code then key a repository lookup for the tax-reform codes and
 * reduction percentages copied onto the result. When that lookup finds nothing, the whole call
 * ends with NotFoundException.
 */
using APIUtils.Settings;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Servico;

namespace WelraTia.Notas.Service.Servico
{
    public class AtividadeService : IAtividadeService
    {
        private IEmpRepository empRepo;
        private IAtvRepository atvRepo;
        private IIniService iniService;
        /// <summary>
        /// Section of the INI configuration read by all three fallback lookups; each passes its own
        /// key and an empty default.
        /// </summary>
        private const string FatureIni = "FATURE";

        public AtividadeService(IEmpRepository empRepo, IAtvRepository atvRepo, IIniService iniService)
        {
            this.empRepo = empRepo;
            this.atvRepo = atvRepo;
            this.iniService = iniService;
        }

        /// <summary>
        /// The getters are awaited one after another. GetCnae runs again inside GetCodigosReforma,
        /// so the reform lookup uses a CNAE resolved by the same fallback chain as the Cnae
        /// property.
        /// </summary>
        public async Task<Atividade> GetAtividade(DtoNotas dtoNotas)
        {
            var retorno = new Atividade
            {
                Codigo = await GetItemServico(dtoNotas),
                CodigoTributacao = await GetCodigoTributacao(dtoNotas),
                Cnae = await GetCnae(dtoNotas)
            };

            var codigosReforma = await GetCodigosReforma(dtoNotas);
            retorno.CodigoServicoNacional = GetCodigoServicoNacional(codigosReforma);
            retorno.CodigoContribuinte = codigosReforma.CodigoContribuinte;
            // Dots and colons are stripped, so an NBS of "1.01.01" is stored as "10101".
            retorno.CodigoNbs = RemoverPontos(codigosReforma.Nbs);
            retorno.CodigoCst = codigosReforma.Cst;
            retorno.CodigoCct = codigosReforma.Cct;
            retorno.IdNbs = codigosReforma.IdNbs;
            retorno.PercentualReducaoMunicipal = codigosReforma.PercentualReducaoMunicipal;
            retorno.PercentualReducaoEstadual = codigosReforma.PercentualReducaoEstadual;
            retorno.PercentualReducaoFederal = codigosReforma.PercentualReducaoFederal;
            return retorno;
        }

        private string GetCodigoServicoNacional(DtoAtividades dto)
        {
            return dto.CodigoServicoNacional;
        }

        private async Task<DtoAtividades> GetCodigosReforma(DtoNotas dtoNotas)
        {
            DtoAtividades? retorno = null;
            var cnae = await GetCnae(dtoNotas);
            // An empty CNAE skips the repository and falls through to the not-found exception,
            // whose message then carries the empty value.
            if (!string.IsNullOrEmpty(cnae))
            {
                retorno = await this.atvRepo.GetCodigosReforma(cnae, (int)dtoNotas.Emp.EmpCdeCod!);
            }
            if (retorno == null)
            {
                throw new NotFoundException(string.Format(Resource.AtividadeNotFound, cnae));
            }
            return retorno;
        }

        private async Task<string> GetCnae(DtoNotas dtoNotas)
        {
            // Precedence is the activity code on the note, then the company CNAE, then a
            // repository lookup by the invoice's company code, then INI key COD_CNAE. The last
            // step can still yield an empty string.
            if (!string.IsNullOrEmpty(dtoNotas.Atv?.AtvCod))
            {
                return dtoNotas.Atv.AtvCod;
            }
            if (!string.IsNullOrEmpty(dtoNotas.Emp.EmpCnae))
            {
                return dtoNotas.Emp.EmpCnae;
            }
            string cnae;
            cnae = await empRepo.GetCnae(dtoNotas.Nfl.NflEmpCod);
            if (!string.IsNullOrEmpty(cnae))
            {
                return cnae;
            }
            cnae = await iniService.FindBySectionAndKey(FatureIni, "COD_CNAE", "");
            return cnae;
        }

        private async Task<string> GetCodigoTributacao(DtoNotas dtoNotas)
        {
            // The invoice value wins over the company default, which wins over INI key COD_TRIBUT;
            // null and empty are treated alike at each step.
            if (!string.IsNullOrEmpty(dtoNotas.Nfl.NflCtiCodTrib))
            {
                return dtoNotas.Nfl.NflCtiCodTrib;
            }
            string codigoTributacao;
            codigoTributacao = dtoNotas.Emp.EmpNfeCodTributacao;
            if (!string.IsNullOrEmpty(codigoTributacao))
            {
                return codigoTributacao;
            }
            codigoTributacao = await iniService.FindBySectionAndKey(FatureIni, "COD_TRIBUT", "");
            return codigoTributacao;
        }

        private async Task<string> GetItemServico(DtoNotas dtoNotas)
        {
            // Same three-step fallback as GetCodigoTributacao, ending at INI key ITEM_SERV.
            if (!string.IsNullOrEmpty(dtoNotas.Nfl.NflCtiItemServ))
            {
                return dtoNotas.Nfl.NflCtiItemServ;
            }
            string itemServico;
            itemServico = dtoNotas.Emp.EmpNfeItemServico;
            if (!string.IsNullOrEmpty(itemServico))
            {
                return itemServico;
            }
            itemServico = await iniService.FindBySectionAndKey(FatureIni, "ITEM_SERV", "");
            return itemServico;
        }

        private static string RemoverPontos(string texto)
        {
            const string mascara = ".:";
            if (string.IsNullOrEmpty(texto))
            {
                return texto;
            }
            // Null or empty input is returned unchanged. Otherwise every '.' and ':' is removed
            // and then outer whitespace is trimmed, so " 1.01:02 " becomes "10102".
            return new string(texto.Where(c => !mascara.Contains(c)).ToArray()).Trim();
        }
    }
}
