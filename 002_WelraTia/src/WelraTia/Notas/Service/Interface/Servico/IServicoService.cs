/*
 * Builds the Servico for a note from its data and the note's Tomador.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico;

public interface IServicoService
{
    Task<Model.Servico> GetServico(DtoNotas dtoNotas, Model.Tomador tomador);
}
