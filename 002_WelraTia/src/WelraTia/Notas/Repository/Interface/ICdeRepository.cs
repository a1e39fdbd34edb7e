/*
 * Four ways to find a Cde: by name and state, by a like-style name and state, by name alone, or by
 * decimal key. Each may yield null.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface ICdeRepository
{
    Task<Cde?> GetLikeByNomeUf(string nome, string uf);

    Task<Cde?> GetByNomeUf(string nome, string uf);

    Task<Cde?> GetByNome(string nome);

    Task<Cde?> GetByKey(decimal codigo);
}
