/*
 * Fetches the Pdc for an integer patient code.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IPdcRepository
{
    Task<Pdc> GetByKey (int paciente);
}
