/*
 * Fetches a Pai by its string sigla; the result is nullable.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IPaiRepository
{
    Task<Pai?> GetByKey(string sigla);
}
