/*
 * Retrieves a note's documents: PDF download or regeneration and XML download by note id, plus an
 * upload download by protocol. Each returns a ResultadoNotasNacional.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface IImpressaoService
    {
        Task<ResultadoNotasNacional>
            DownloadPdf(string id);

        Task<ResultadoNotasNacional>
            RegerarPdf(string id);

        Task<ResultadoNotasNacional>
            DownloadXml(string id);

        Task<ResultadoNotasNacional>
            DownloadUpload(string protocolo);
    }
}
