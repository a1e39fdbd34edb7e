/*
 * Nfx repository that adds a nullable lookup by series and number.
 */
using APIUtils.Database.Smart.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface INfxRepository : IRepository<Nfx>
{
    Task<Nfx?> FindByKey(string serie, int numero);
}
