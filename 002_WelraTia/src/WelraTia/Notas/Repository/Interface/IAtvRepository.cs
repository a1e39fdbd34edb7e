/*
 * Lookups of an Atv by code, and of DtoAtividades for a code within one city.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IAtvRepository
{
    Task<Atv> GetByKey(string codigo);

    Task<DtoAtividades> GetCodigosReforma(string codigo, int codigoCidade);
}
