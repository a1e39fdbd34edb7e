/*
 * Entry points for note emission: background emission that carries request headers, direct
 * emission with and without a status update, and a background update of the models to a given
 * status string. TesteJson returns EnvioNotaNacional objects instead of emission results.
 */
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface IEnviarService
    {
        Task<List<ResultadoNotasNacionalEnvio>>
            EmitirNotasEmBackground(Dictionary<string, StringValues> headers, NotaRequestEnvio[] models);

        Task<List<ResultadoNotasNacionalEnvio>>
            EmitirNotas(NotaRequestEnvio[] models);

        Task<List<ResultadoNotasNacionalEnvio>>
            EmitirNotasSemUpdate(NotaRequestEnvio[] models);

        Task
            AtualizarStatusNotaBackground(NotaRequestEnvio[] models, string status);

        Task<List<EnvioNotaNacional>>
            TesteJson(NotaRequestEnvio[] models);
    }
}
