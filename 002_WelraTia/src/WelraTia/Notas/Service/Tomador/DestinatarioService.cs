/*
 * Builds a new Destinatario for a tomador, always with Indicador set to
 * EnumNota.DestinatarioProprioTomador, and never returns null.
 */
using WelraTia.Notas.Model;
using WelraTia.Notas.Service.Tomador.Interface;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Tomador;

public class DestinatarioService : IDestinatarioService
{
    public Destinatario? GetDestinatarioByTomador(Model.Tomador tomador)
    {
        return new Destinatario()
        {
            Indicador = EnumNota.DestinatarioProprioTomador
        };
    }
}
