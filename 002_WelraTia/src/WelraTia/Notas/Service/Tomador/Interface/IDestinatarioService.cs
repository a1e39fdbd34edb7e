/*
 * Derives a Destinatario from a tomador that may be null.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Tomador.Interface;

public interface IDestinatarioService
{
    Destinatario GetDestinatarioByTomador(Model.Tomador? tomador);
}
