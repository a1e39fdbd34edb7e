/*
 * Resolves the non-nullable Tomador for a note by series and number.
 */
namespace WelraTia.Notas.Service.Tomador.Interface;

public interface ITomadorService
{
    Task<Model.Tomador> GetTomador(string serie, int numero);
}
