/*
 * Resolves a nullable Tomador either from a note's series and number or directly from a patient
 * code.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Tomador.Interface;

public interface ITomadorByPacienteService
{
    Task<Model.Tomador?> GetTomador(string serie, int numero);

    Task<Model.Tomador?> GetTomadorByPaciente(int codigoPaciente);
}
