/*
 * Mns repository with the generic IRepository operations, plus a list lookup by Nfl series and
 * number.
 */
using APIUtils.Database.Smart.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IMnsRepository : IRepository<Mns>
{
    Task<List<Mns>> FindByNfl(string serie, int numero);
}
