/*
 * Resolves the non-nullable Tomador for a note by series and number.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Tomador.Interface;

public interface ITomadorByNotaService
{
    Task<Model.Tomador> GetTomador(string serie, int numero);
}
