/*
 * Fetches a Bai by integer code; the result is nullable, so callers must handle a miss.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IBaiRepository
{
    Task<Bai?> GetByCodigo(int codigo);
}
