/*
 * Works on total taxation for a Servico from the note data, and returns no value.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico
{
    public interface ITributacaoTotalService
    {
        Task MontaTributacaoTotal(DtoNotas dto, Model.Servico servico);
    }
}
