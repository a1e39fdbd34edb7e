/*
 * Persistence around Nfx: saving the PDF and the XML from a ResultadoNotasNacional, inserting or
 * deleting an Nfx by series and number, and emitting a batch of EmissaoNfx into one result list.
 */
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface INfxService
    {
        Task
            SalvarPdf(ResultadoNotasNacional retorno);

        Task
            SalvarXml(ResultadoNotasNacional retorno);

        Task
            InserirNfx(string serie, int numero, string codigoVerificacao, string numeroNfse);

        Task
            DeletarNfx(string serie, int numero);

        Task<List<ResultadoNotasNacionalEmissaoNfx>>
            EmitirNfxs(List<EmissaoNfx> emissaoNfxs);
    }
}
