using APIUtils.Tenants.Interface;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Nota
{
    /// <summary>
    /// Service responsável pelas operações relacionadas às NFXs (Notas Fiscais de Serviço Eletrônicas).
    /// </summary>
    public class NfxService : INfxService
    {
        private ITenantsService _tenantsService;
        /// <summary>
        /// Repositório de acesso aos dados de NFXs.
        /// </summary>
        private INfxRepository _nfxRepo;

        /// <summary>
        /// Repositório de acesso aos dados de notas fiscais.
        /// </summary>
        private INflRepository _nflRepo;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="tenantsService">Serviço de tenants.</param>
        /// <param name="nfxRepo">Repositório de NFXs.</param>
        /// <param name="nflRepo">Repositório de notas fiscais.</param>
        public NfxService(ITenantsService tenantsService, INfxRepository nfxRepo, INflRepository nflRepo)
        {
            _tenantsService = tenantsService;
            _nfxRepo = nfxRepo;
            _nflRepo = nflRepo;
        }

        /// <summary>
        /// Salva o PDF referente à nota fiscal no banco de dados a partir do resultado obtido da API ou através da consulta do arquivo de PDF da nota baixado.
        /// </summary>
        /// <param name="retorno">Resultado da nota nacional retornado pela API Galronix.</param>
        /// <returns>Task assíncrona sem retorno.</returns>
        /// <exception cref="FormatException">Lançada caso o arquivo retornado não esteja em Base64 válido.</exception>
        public async Task SalvarPdf(ResultadoNotasNacional retorno)
        {
            // PDFs are stored only for SQL Server tenants. Otherwise the call returns without
            // changes.
            if (!retorno.Ok || retorno.Response == null || !_tenantsService.IsSqlServer())
            {
                return;
            }

            // Expects the {"Arquivo": base64} object built by ImpressaoService. A missing property
            // or a non-object root saves nothing.
            string? arquivo = ExtrairArquivo(retorno.Response);

            if (string.IsNullOrEmpty(arquivo))
            {
                return;
            }

            byte[] pdfBytes;

            try
            {
                // Invalid Base64 rethrows FormatException to the caller. In DownloadPdf that call
                // sits outside any try.
                pdfBytes = Convert.FromBase64String(arquivo);
            }
            catch (FormatException)
            {
                throw;
            }

            if (pdfBytes.Length == 0)
            {
                return;
            }

            // Only an existing Nfx is updated. Rows are created in InserirNfx, not here.
            Nfx? nfx = await _nfxRepo.FindByKey(retorno.Serie, retorno.Numero);

            if (nfx == null)
            {
                return;
            }

            nfx.NfxPdf = pdfBytes;

            _nfxRepo.Update(nfx);

            await _nfxRepo.Commit();
        }

        /// <summary>
        /// Salva o XML referente à nota fiscal no banco de dados a partir do resultado obtido da API.
        /// </summary>
        /// <param name="retorno">Resultado da nota nacional retornado pela API Galronix.</param>
        /// <returns>Task assíncrona sem retorno.</returns>
        public async Task SalvarXml(ResultadoNotasNacional retorno)
        {
            // There is no tenant check at this point. PrepararXml applies it only to the raw XML,
            // so the tax fields are saved for every tenant.
            if (!retorno.Ok || retorno.Response == null)
            {
                return;
            }

            string? arquivo = ExtrairArquivo(retorno.Response);

            if (string.IsNullOrEmpty(arquivo))
            {
                return;
            }

            // The bytes are decoded as UTF-8. Invalid Base64 throws FormatException, which is not
            // caught here.
            string xml = Encoding.UTF8.GetString(Convert.FromBase64String(arquivo));

            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            Nfx? nfx = await _nfxRepo.FindByKey(retorno.Serie, retorno.Numero);

            if (nfx == null)
            {
                return;
            }

            // Unparseable XML gives null tags, and the existing tax values are then kept.
            DtoImpostosNfxTags? impostosTags = ExtrairTagsImpostos(xml);

            PrepararXml(nfx, xml, impostosTags);

            _nfxRepo.Update(nfx);

            await _nfxRepo.Commit();
        }

        /// <summary>
        /// Emite uma ou mais NFXs e atualiza os dados das notas fiscais em ABA em caso de sucesso na emissão.
        /// </summary>
        /// <param name="emissaoNfxs">Lista de dados para emissão de NFXs.</param>
        /// <returns>Lista com os resultados de cada emissão de NFX.</returns>
        public async Task<List<ResultadoNotasNacionalEmissaoNfx>> EmitirNfxs(List<EmissaoNfx> emissaoNfxs)
        {
            List<ResultadoNotasNacionalEmissaoNfx> retornos = new List<ResultadoNotasNacionalEmissaoNfx>();

            // Each item's failure is recorded in its own result, and the loop goes on with the
            // next item.
            foreach (EmissaoNfx item in emissaoNfxs)
            {
                ResultadoNotasNacionalEmissaoNfx retorno = new ResultadoNotasNacionalEmissaoNfx();

                retorno.Serie = item.Serie;
                retorno.Numero = item.Numero;

                try
                {
                    // Both calls only stage changes. The single Commit after the loop persists
                    // them all.
                    await InserirNfx(item.Serie, item.Numero, item.CodigoVerificacao, item.NumeroNfse);

                    await AtualizaStatusNotaUpload(item.Serie, item.Numero);

                    retorno.Ok = true;
                }
                catch (Exception ex)
                {
                    retorno.Ok = false;
                    retorno.MensagemErro = ex.Message;
                }

                retornos.Add(retorno);
            }

            // If this throws, the exception leaves the method and the per-item results are not
            // returned.
            await _nfxRepo.Commit();

            return retornos;
        }

        /// <summary>
        /// Insere uma NFX caso ainda não exista para a chave informada.
        /// </summary>
        /// <param name="serie">Série da nota fiscal.</param>
        /// <param name="numero">Número da nota fiscal.</param>
        /// <param name="codigoVerificacao">Código de verificação da NFSe.</param>
        /// <param name="numeroNfse">Número da NFSe.</param>
        public async Task InserirNfx(string serie, int numero, string codigoVerificacao, string numeroNfse)
        {
            // An existing Nfx is left unchanged, so repeating the call for the same key adds
            // nothing.
            Nfx? nfx = await _nfxRepo.FindByKey(serie, numero);

            if (nfx == null)
            {
                nfx = new Nfx()
                {
                    NfxNflSerie = serie,
                    NfxNflNum = numero,
                    NfxCodigoVerificacao = codigoVerificacao,
                    NfxNumero = numeroNfse,
                    NfxDthrReg = DateTime.Now,
                };

                // Staged only. The caller has to commit.
                _nfxRepo.Add(nfx);
            }
        }

        /// <summary>
        /// Deleta uma NFX do banco de dados.
        /// </summary>
        /// <param name="serie">Série da nota fiscal.</param>
        /// <param name="numero">Número da nota fiscal.</param>
        public async Task DeletarNfx(string serie, int numero)
        {
            Nfx? nfx = await _nfxRepo.FindByKey(serie, numero);

            if (nfx != null)
            {
                // No Commit here, so the deletion is persisted only by a later Commit.
                _nfxRepo.Delete(nfx);
            }
        }

        /// <summary>
        /// Atualiza status de nota para upload.
        /// </summary>
        /// <param name="serie">Série da nota fiscal.</param>
        /// <param name="numero">Número da nota fiscal.</param>
        private async Task AtualizaStatusNotaUpload(string serie, int numero)
        {
            Nfl nfl = await _nflRepo.GetByKey(serie, numero);

            // Staged only. EmitirNfxs commits it together with the inserted Nfx.
            nfl.NflNtStatusUpload = EnumNota.StatusUploadNotaConfirmadaSmart;
            _nflRepo.Update(nfl);
        }

        /// <summary>
        /// Extrai o valor da propriedade 'arquivo' de um JSON.
        /// </summary>
        /// <param name="response">Documento JSON contendo a resposta da operação.</param>
        /// <returns>Valor de 'arquivo' em Base64 ou null se ausente.</returns>
        private static string? ExtrairArquivo(JsonDocument? response)
        {
            if (response == null || response.RootElement.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // TryGetProperty is case-sensitive, so the key must be exactly "Arquivo", as written
            // by ConverteRetornoEmJson.
            if (!response.RootElement.TryGetProperty("Arquivo", out JsonElement prop))
            {
                return null;
            }

            // Returns null for a JSON null and throws InvalidOperationException for a non-string
            // value.
            string? arquivo = prop.GetString();

            return arquivo;
        }

        /// <summary>
        /// Extrai tags de impostos do XML da NFX.
        /// </summary>
        /// <param name="xml">String com o XML da nota.</param>
        /// <returns>Objeto DtoImpostosNfxTags com os valores extraídos.</returns>
        private static DtoImpostosNfxTags? ExtrairTagsImpostos(string xml)
        {
            try
            {
                // Only XmlException is turned into null. Other exceptions propagate.
                XDocument doc = XDocument.Parse(xml);

                DtoImpostosNfxTags tags = new DtoImpostosNfxTags();

                tags.AliquotaIbsUf = TryGetDecimal(doc, "pIBSUF");
                tags.AliquotaReducaoUf = TryGetDecimal(doc, "pRedAliqUF");
                tags.AliquotaEfetivaUf = TryGetDecimal(doc, "pAliqEfetUF");
                tags.AliquotaIbsMunicipal = TryGetDecimal(doc, "pIBSMun");
                tags.AliquotaReducaoMunicipal = TryGetDecimal(doc, "pRedAliqMun");
                tags.AliquotaEfetivaMunicipal = TryGetDecimal(doc, "pAliqEfetMun");
                tags.AliquotaCbs = TryGetDecimal(doc, "pCBS");
                tags.AliquotaReducaoCbs = TryGetDecimal(doc, "pRedAliqCBS");
                tags.AliquotaEfetivaCbs = TryGetDecimal(doc, "pAliqEfetCBS");
                tags.ValorTotalIbs = TryGetDecimal(doc, "vIBSTot");
                tags.ValorIbsUf = TryGetDecimal(doc, "vIBSUF");
                tags.ValorMunicipalIbs = TryGetDecimal(doc, "vIBSMun");
                tags.ValorCbs = TryGetDecimal(doc, "vCBS");

                return tags;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// Tenta obter o valor decimal de uma tag XML pelo nome local da tag.
        /// </summary>
        /// <param name="doc">Documento XML parseado.</param>
        /// <param name="localName">Nome local da tag XML a ser buscada.</param>
        /// <returns>Valor decimal convertido da tag, ou null se não encontrado ou não parseável.</returns>
        private static decimal? TryGetDecimal(XDocument doc, string localName)
        {
            // Matches on local name only, ignoring namespaces, and takes the first match in
            // document order. If a tag repeats, only its first occurrence counts.
            XElement? elem = doc
                .Descendants()
                .FirstOrDefault(x => x.Name.LocalName == localName);

            if (elem == null)
            {
                return null;
            }

            string? val = elem.Value?.Trim();

            if (string.IsNullOrEmpty(val))
            {
                return null;
            }

            // Invariant culture: "12.50" parses as 12.50. Because NumberStyles.Number allows
            // thousands separators, "12,50" parses as 1250.
            if (!decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal dec))
            {
                return null;
            }

            return dec;
        }

        /// <summary>
        /// Preenche as propriedades de uma entidade NFX com os valores extraídos do XML.
        /// </summary>
        /// <param name="nfx">Entidade NFX a ser preenchida.</param>
        /// <param name="xml">String com o XML da nota.</param>
        /// <param name="tags">Objeto com os valores extraídos do XML.</param>
        private void PrepararXml(Nfx nfx, string xml, DtoImpostosNfxTags? tags)
        {
            // The XML text is stored only for SQL Server tenants, while the tax columns below are
            // filled for every tenant.
            if (_tenantsService.IsSqlServer())
            {
                nfx.NfxXml = xml;
            }

            // Null tags keep the stored values. With non-null tags, every column is overwritten,
            // and a tag missing from the XML sets its column to null.
            if (tags != null)
            {
                nfx.NfxAliqIbsUf = tags.AliquotaIbsUf;
                nfx.NfxAliqRedUf = tags.AliquotaReducaoUf;
                nfx.NfxAliqEfUf = tags.AliquotaEfetivaUf;
                nfx.NfxAliqIbsMun = tags.AliquotaIbsMunicipal;
                nfx.NfxAliqRedMun = tags.AliquotaReducaoMunicipal;
                nfx.NfxAliqEfMun= tags.AliquotaEfetivaMunicipal;
                nfx.NfxAliqCbs = tags.AliquotaCbs;
                nfx.NfxAliqRedCbs = tags.AliquotaReducaoCbs;
                nfx.NfxAliqEfCbs = tags.AliquotaEfetivaCbs;
                nfx.NfxValorIbsTot = tags.ValorTotalIbs;
                nfx.NfxValorIbsUf = tags.ValorIbsUf;
                nfx.NfxValorIbsMun = tags.ValorMunicipalIbs;
                nfx.NfxValorCbs = tags.ValorCbs;
            }
        }
    }
}
