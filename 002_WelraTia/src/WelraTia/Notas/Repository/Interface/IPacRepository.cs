/*
 * Builds nullable patient tomador data from an integer patient code.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IPacRepository
{
    Task<DtoPacienteTomador?> GetPacienteTomador(int paciente);
}
