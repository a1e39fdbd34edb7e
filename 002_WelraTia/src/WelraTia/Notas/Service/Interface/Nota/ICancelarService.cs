/*
 * Requests cancellation of a note from a consulta request model, and checks one note's
 * cancellation by id.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface ICancelarService
    {
        Task<ResultadoNotasNacional>
            SolicitacaoCancelamentoNotas(NotaRequestConsulta model);

        Task<ResultadoNotasNacional>
            ConsultarCancelamentoNota(string id);
    }
}
