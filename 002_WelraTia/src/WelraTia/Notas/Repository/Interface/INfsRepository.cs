/*
 * Nfs repository with the generic IRepository operations, plus listing Nfs rows by Nfl series and
 * number.
 */
using APIUtils.Database.Smart.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface INfsRepository : IRepository<Nfs>
{
    Task<List<Nfs>> FindByNfl(string serie, int numero);
}
