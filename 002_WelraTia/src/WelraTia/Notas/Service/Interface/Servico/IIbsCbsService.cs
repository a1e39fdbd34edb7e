/*
 * Works on the given Servico from the note data, an optional tomador and an Atividade, and returns
 * no value.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico
{
    public interface IIbsCbsService
    {
        Task MontaIbsCbs(DtoNotas dtoNotas,
            Model.Servico servico, Model.Tomador? tomador, Atividade atividade);
    }
}
