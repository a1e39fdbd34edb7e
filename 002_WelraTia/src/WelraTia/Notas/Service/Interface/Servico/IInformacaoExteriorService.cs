/*
 * Works on exterior data using the note, a non-null Tomador and the Servico, and returns nothing.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico;

public interface IInformacaoExteriorService
{
    void GetInfExterior(DtoNotas dtoNotas, Model.Tomador tomador, Model.Servico servico);
}
