/*
 * Builds a list of EnvioNotaNacional from a list of NotaRequestEnvio requests.
 */
using Microsoft.Extensions.Primitives;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface IMontarNotaService
    {
        Task<List<EnvioNotaNacional>>
            MontaTodasNFSe(List<NotaRequestEnvio> notas);
    }
}
