/*
 * Tax pieces for a note's Servico. Retention and ISS data are fetched asynchronously, while
 * ApuracaoPropria is computed synchronously. Each takes the same DtoNotas and Servico pair.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Servico
{
    public interface IImpostosService
    {
        Task<Retencao> GetRetencao(DtoNotas dtoNotas, Model.Servico servico);

        Task<ImpostoIss> GetIss(DtoNotas dtoNotas, Model.Servico servico);

        ApuracaoPropria GetApuracaoPropria(DtoNotas dtoNotas, Model.Servico servico);
    }
}
