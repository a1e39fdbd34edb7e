/*
 * Reports a resolve status for a note id, and resolves an Nfl row; both return strings.
 */
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Model;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Interface.Nota
{
    public interface IResolverService
    {
        Task<string>
            GetStatusResolve(string id);

        Task<string>
            ResolverNota(Nfl nfl);
    }
}
