/*
 * Derives the Atividade for a DtoNotas; the result may be null.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico;

public interface IAtividadeService
{
    Task<Atividade?> GetAtividade(DtoNotas dtoNotas);
}
