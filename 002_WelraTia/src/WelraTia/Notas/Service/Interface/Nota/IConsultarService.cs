/*
 * Queries notes by id. A batch variant takes request headers and an id array and runs in the
 * background. The single-note variants differ only in that one of them takes an atualizar flag.
 */
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface IConsultarService
    {
        Task<List<ResultadoNotasNacionalConsulta>>
            ConsultarNotasEmBackground(Dictionary<string, StringValues> headers, string[] ids);

        Task<ResultadoNotasNacionalConsulta>
            ConsultarNota(string id);

        Task<ResultadoNotasNacionalConsulta>
            ConsultarNota(string id, bool atualizar);
    }
}
